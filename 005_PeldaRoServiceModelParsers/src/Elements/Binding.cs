using System;
using System.IO;

namespace PeldaRo.ServiceModel.Elements
{
    /// <summary>
    /// A transport on which a ServiceHost accepts connections.
    /// </summary>
    public abstract class Binding
    {
        /// <summary>
        /// Starts listening and hands every accepted connection to the given action.
        /// </summary>
        /// <param name="accepted">Takes the stream of a new connection.</param>
        internal abstract void Open(Action<Stream> accepted);
    }
}
