using PeldaRo.Messages.Attributes;

namespace PeldaRo.ServiceModel.Messages
{
    /// <summary>
    /// One piece of a request frame too long for one frame; the pieces share the request's Id.
    /// </summary>
    public class SubServiceMessage : ServiceMessage
    {
        /// <summary>
        /// Makes a piece.
        /// </summary>
        public SubServiceMessage()
        {
            Kind = 2;
        }

        /// <summary>
        /// Gets or sets the place of this piece, from 0.
        /// </summary>
        [IntellectProperty(2)]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the number of pieces.
        /// </summary>
        [IntellectProperty(3)]
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the bytes of the request frame that this piece carries.
        /// </summary>
        [IntellectProperty(4)]
        public byte[] Data { get; set; }
    }
}
