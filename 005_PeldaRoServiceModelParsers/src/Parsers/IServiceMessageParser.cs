using System;
using System.Collections.Generic;

namespace PeldaRo.ServiceModel.Parsers
{
    /// <summary>
    /// Turns the bytes of whole frames into messages.
    /// </summary>
    public interface IServiceMessageParser<T> : IDisposable
    {
        /// <summary>
        /// Parses whole frames.
        /// </summary>
        /// <param name="data">One or more whole frames.</param>
        /// <returns>The messages, or null when the data fails.</returns>
        List<T> Parse(byte[] data);
    }
}
