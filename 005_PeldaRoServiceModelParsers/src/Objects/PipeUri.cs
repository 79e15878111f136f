using System;

namespace PeldaRo.ServiceModel.Objects
{
    /// <summary>
    /// The address of a named pipe, such as Pipe://localhost/TestService.
    /// </summary>
    public class PipeUri : Uri
    {
        /// <summary>
        /// Reads a pipe address.
        /// </summary>
        /// <param name="uri">The address text.</param>
        public PipeUri(string uri) : base(uri)
        {
        }

        /// <summary>
        /// Gets the pipe name, which the address path names.
        /// </summary>
        public string PipeName
        {
            get { return AbsolutePath.Trim('/'); }
        }
    }
}
