using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PeldaRo.Net.Listener;
using PeldaRo.Net.Listener.Asynchronous;
using PeldaRo.ServiceModel.Objects;

namespace PeldaRo.ServiceModel.Elements
{
    /// <summary>
    /// Accepts TCP connections on the host and port of its address.
    /// </summary>
    public class TcpBinding : Binding
    {
        private readonly TcpUri _uri;
        private BasicTcpAsynListener<IPortListenerInfomation> _listener;

        /// <summary>
        /// Makes a binding for the given address.
        /// </summary>
        /// <param name="uri">The address to listen on.</param>
        public TcpBinding(TcpUri uri)
        {
            _uri = uri;
        }

        internal override void Open(Action<Stream> accepted)
        {
            var address = Array.Find(Dns.GetHostAddresses(_uri.Host), item => item.AddressFamily == AddressFamily.InterNetwork);
            _listener = new BasicTcpAsynListener<IPortListenerInfomation>(new IPEndPoint(address, _uri.Port));
            _listener.Connected += (sender, e) => accepted(new NetworkStream(e.Socket, true));
            _listener.Start();
        }
    }
}
