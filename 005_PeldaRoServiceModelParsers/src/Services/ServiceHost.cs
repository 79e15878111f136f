/*
 * Serves calls to one instance of a service type. The constructor maps each [Operation] method of
 * its [ServiceContract] interfaces by signature text, and Open gives each stream that a binding
 * accepts its own thread running Receive. Receive cuts the stream into length-prefixed frames,
 * parses whole frames and rejoins split requests through Join. Each parsed request runs Call on
 * the thread pool, which invokes the mapped method and, unless the operation is one-way, writes a
 * reply carrying the request's Id on the same stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using PeldaRo.IO.Helper;
using PeldaRo.Messages.Engine;
using PeldaRo.ServiceModel.Attributes;
using PeldaRo.ServiceModel.Elements;
using PeldaRo.ServiceModel.Messages;
using PeldaRo.ServiceModel.Parsers;

namespace PeldaRo.ServiceModel.Services
{
    /// <summary>
    /// Serves the [ServiceContract] interface of one service instance on every binding given.
    /// </summary>
    public class ServiceHost
    {
        private readonly Binding[] _bindings;
        private readonly object _instance;
        /// <summary>
        /// Keyed by GetOperationName text; a signature found on two contract interfaces keeps the
        /// method of the interface scanned later.
        /// </summary>
        private readonly Dictionary<string, MethodInfo> _operations = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Makes a host for a service type.
        /// </summary>
        /// <param name="serviceType">The service type; one instance of it serves every call.</param>
        /// <param name="bindings">The transports to listen on.</param>
        public ServiceHost(Type serviceType, Binding[] bindings)
        {
            _bindings = bindings;
            // Needs a public parameterless constructor; calls from every connection share this one
            // instance, across threads.
            _instance = Activator.CreateInstance(serviceType);
            foreach (var contract in serviceType.GetInterfaces().Where(item => item.IsDefined(typeof(ServiceContractAttribute), false)))
                foreach (var method in contract.GetMethods().Where(item => item.IsDefined(typeof(OperationAttribute), false)))
                    _operations[GetOperationName(method)] = method;
        }

        /// <summary>
        /// Raised once every binding listens.
        /// </summary>
        public event EventHandler Opened;

        /// <summary>
        /// Listens on every binding, then raises Opened.
        /// </summary>
        public void Open()
        {
            foreach (var binding in _bindings)
                binding.Open(stream => new Thread(() => Receive(stream)) { IsBackground = true }.Start());
            var handler = Opened;
            if (handler != null)
                handler(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Gives the name that a RequestServiceMessage uses for an operation.
        /// </summary>
        internal static string GetOperationName(MethodInfo method)
        {
            // Parameter types use FullName, so Hello(int, string) becomes
            // Hello(System.Int32,System.String) and a method with no parameters becomes Ping().
            return method.Name + "(" + string.Join(",", method.GetParameters().Select(item => item.ParameterType.FullName)) + ")";
        }

        private void Receive(Stream stream)
        {
            var parser = new RequestServiceMessageParser();
            var pieces = new Dictionary<Guid, byte[][]>();
            // Call runs only from this handler, off the reading thread, so several calls of one
            // connection may run at once.
            parser.ParseSuccessfully += (sender, e) => ThreadPool.QueueUserWorkItem(state => Call(stream, e.Value));
            var block = new byte[65536];
            var pending = new byte[0];
            try
            {
                int count;
                while ((count = stream.Read(block, 0, block.Length)) > 0)
                {
                    var data = new byte[pending.Length + count];
                    pending.CopyTo(data, 0);
                    Buffer.BlockCopy(block, 0, data, pending.Length, count);
                    var index = 0;
                    // Each frame starts with a 4-byte length that counts itself: with 10 bytes
                    // holding a 6-byte frame and the start of an 8-byte one, index stops at 6 and
                    // bytes 6 to 9 go to pending for the next read.
                    while (data.Length - index >= 4)
                    {
                        var length = BitConverter.ToInt32(data, index);
                        // A length under 4 leaves no way to find the next frame.
                        if (length < 4)
                            return;
                        if (length > data.Length - index)
                            break;
                        index += length;
                    }
                    pending = ByteArrayHelper.GetNextData(data, index, data.Length - index);
                    if (index == 0)
                        continue;
                    // Only SubServiceMessage pieces are used from the returned list; requests
                    // reach Call through the ParseSuccessfully handler.
                    var messages = parser.Parse(ByteArrayHelper.GetReallyData(data, 0, index));
                    if (messages != null)
                        foreach (var piece in messages.OfType<SubServiceMessage>())
                            Join(parser, pieces, piece);
                }
            }
            catch (IOException)
            {
            }
            catch (Exception exception)
            {
                PeldaRo.Logger.Logs.Logger.Log(exception);
            }
            finally
            {
                // Calls still queued may then write to a disposed stream; Call ignores the
                // ObjectDisposedException this throws.
                stream.Dispose();
            }
        }

        /// <summary>
        /// The first piece of an Id sizes the slot array from its Count; pieces of Count 3 arriving
        /// as 2, 0, 1 complete on the third and are joined in index order 0, 1, 2. An Index outside
        /// 0 to Count-1 throws, which Receive logs before closing the connection.
        /// </summary>
        private static void Join(RequestServiceMessageParser parser, Dictionary<Guid, byte[][]> pieces, SubServiceMessage piece)
        {
            byte[][] parts;
            if (!pieces.TryGetValue(piece.Id, out parts))
                pieces[piece.Id] = parts = new byte[piece.Count][];
            parts[piece.Index] = piece.Data;
            if (parts.Contains(null))
                return;
            pieces.Remove(piece.Id);
            parser.Parse(parts.SelectMany(item => item).ToArray());
        }

        private void Call(Stream stream, RequestServiceMessage request)
        {
            var response = new ResponseServiceMessage { Id = request.Id };
            MethodInfo method = null;
            try
            {
                // An unknown or null operation still gets a reply, since method stays null and the
                // one-way check below cannot skip it.
                if (request.Operation == null || !_operations.TryGetValue(request.Operation, out method))
                    throw new MissingMethodException(request.Operation);
                var arguments = IntellectObjectEngine.GetValues(method.GetParameters().Select(item => item.ParameterType).ToArray(), request.Arguments ?? new byte[0]);
                if (arguments == null)
                    throw new ArgumentException("The arguments do not fit " + request.Operation);
                var result = method.Invoke(_instance, arguments);
                if (method.ReturnType != typeof(void))
                    response.Result = IntellectObjectEngine.GetBytes(new[] { method.ReturnType }, new[] { result });
            }
            catch (TargetInvocationException exception)
            {
                // Invoke wraps what the operation throws; the reply carries the operation's own
                // message.
                response.Error = exception.InnerException.Message;
            }
            catch (Exception exception)
            {
                response.Error = exception.Message;
            }
            if (method != null && method.GetCustomAttribute<OperationAttribute>().IsOneWay)
                return;
            var data = IntellectObjectEngine.GetBytes(response);
            try
            {
                // Calls of one connection can finish at once on pool threads; the lock keeps their
                // reply frames from interleaving.
                lock (stream)
                {
                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
