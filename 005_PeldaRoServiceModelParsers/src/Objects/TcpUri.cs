using System;

namespace PeldaRo.ServiceModel.Objects
{
    /// <summary>
    /// The address of a TCP endpoint, such as tcp://localhost:9009/Test.
    /// </summary>
    public class TcpUri : Uri
    {
        /// <summary>
        /// Reads a TCP address.
        /// </summary>
        /// <param name="uri">The address text.</param>
        public TcpUri(string uri) : base(uri)
        {
        }
    }
}
