using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using PeldaRo.ServiceModel.Objects;

namespace PeldaRo.ServiceModel.Elements
{
    /// <summary>
    /// Accepts connections on the named pipe that its address names.
    /// </summary>
    public class PipeBinding : Binding
    {
        private readonly PipeUri _uri;

        /// <summary>
        /// Makes a binding for the given address.
        /// </summary>
        /// <param name="uri">The address to listen on.</param>
        public PipeBinding(PipeUri uri)
        {
            _uri = uri;
        }

        internal override void Open(Action<Stream> accepted)
        {
            // The first pipe instance exists before Open returns, so a caller may connect at once.
            var server = CreateServer();
            new Thread(() =>
            {
                while (true)
                {
                    server.WaitForConnection();
                    accepted(server);
                    server = CreateServer();
                }
            }) { IsBackground = true }.Start();
        }

        private NamedPipeServerStream CreateServer()
        {
            return new NamedPipeServerStream(_uri.PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
        }
    }
}
