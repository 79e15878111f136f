using System;
using PeldaRo.Messages.Attributes;
using PeldaRo.Messages.Contracts;

namespace PeldaRo.ServiceModel.Messages
{
    /// <summary>
    /// The header of every service message. Written by IntellectObjectEngine, Kind sits at frame
    /// offset 21 (length 4 bytes, property count 1, Id 16).
    /// </summary>
    public abstract class ServiceMessage : IntellectObject
    {
        /// <summary>
        /// Gets or sets the id of the request; a reply and the pieces of a request carry it too.
        /// </summary>
        [IntellectProperty(0)]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the kind of the message: 1 request, 2 piece of a request, 3 reply.
        /// </summary>
        [IntellectProperty(1)]
        public int Kind { get; set; }
    }
}
