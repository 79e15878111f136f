/*
 * Runs the HellowWorld service behind a ServiceHost on a TCP or named-pipe binding and calls it
 * over the raw stream. Request builds a RequestServiceMessage from an IHelloWorld method's
 * operation name and its serialized arguments, and Send writes its frame. Receive reads one
 * length-prefixed response on a worker task and checks its Id. Call joins these steps and decodes
 * the result with the method's return type. The tests cover return values, one-way calls that get
 * no reply, requests split into SubServiceMessage pieces, and an unknown operation.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PeldaRo.Messages.Engine;
using PeldaRo.ServiceModel.Elements;
using PeldaRo.ServiceModel.Messages;
using PeldaRo.ServiceModel.Objects;
using PeldaRo.ServiceModel.Services;
using ServerTest;
using ServerTest.Contract;
using Xunit;

namespace PeldaRo.Tests.ServiceModel
{
    public class ServiceHostTests
    {
        private static Stream OpenTcp()
        {
            // Binding port 0 and then stopping the probe yields a port number that was free a
            // moment ago, which the host binding then uses.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Open(new TcpBinding(new TcpUri("tcp://127.0.0.1:" + port + "/Test")));
            return new TcpClient("127.0.0.1", port).GetStream();
        }

        private static void Open(Binding binding)
        {
            var host = new ServiceHost(typeof(HellowWorld), new[] { binding });
            bool opened = false;
            host.Opened += (sender, e) => opened = true;
            host.Open();
            Assert.True(opened);
        }

        internal static RequestServiceMessage Request(string name, Type[] types, params object[] args)
        {
            // Passing the parameter types picks one overload of Hello, since IHelloWorld has
            // several.
            var method = typeof(IHelloWorld).GetMethod(name, types);
            return new RequestServiceMessage { Id = Guid.NewGuid(), Operation = ServiceHost.GetOperationName(method), Arguments = IntellectObjectEngine.GetBytes(types, args) };
        }

        private static void Send(Stream stream, RequestServiceMessage request)
        {
            byte[] data = IntellectObjectEngine.GetBytes(request);
            stream.Write(data, 0, data.Length);
        }

        private static ResponseServiceMessage Receive(Stream stream, Guid id)
        {
            var read = Task.Run(() =>
            {
                // The first 4 bytes give the total frame length including themselves. A prefix of
                // 52 reads 48 more bytes at offset 4, and the returned array holds all 52.
                byte[] data = ReadBytes(stream, new byte[4], 0);
                return ReadBytes(stream, data.Concat(new byte[BitConverter.ToInt32(data, 0) - 4]).ToArray(), 4);
            });
            // The 5 s bound makes a missing reply fail the test instead of blocking it.
            Assert.True(read.Wait(5000));
            var response = IntellectObjectEngine.GetObject<ResponseServiceMessage>(typeof(ResponseServiceMessage), read.Result);
            Assert.Equal(id, response.Id);
            return response;
        }

        private static byte[] ReadBytes(Stream stream, byte[] data, int offset)
        {
            // Stream.Read can return fewer bytes than asked, so the loop reads until the array is
            // full.
            while (offset < data.Length)
                offset += stream.Read(data, offset, data.Length - offset);
            return data;
        }

        private static object Call(Stream stream, string name, Type[] types, params object[] args)
        {
            var request = Request(name, types, args);
            Send(stream, request);
            var response = Receive(stream, request.Id);
            Assert.Null(response.Error);
            // The result bytes are decoded as a single value of the called method's return type.
            return IntellectObjectEngine.GetValues(new[] { typeof(IHelloWorld).GetMethod(name, types).ReturnType }, response.Result)[0];
        }

        [Fact]
        public void TcpHostAnswersCallsWithTheServiceReturnValues()
        {
            var service = new HellowWorld();
            using (Stream stream = OpenTcp())
            {
                // Each reply is compared with what a local HellowWorld returns for the same
                // arguments.
                Assert.Equal(service.Hello("x").Info, ((PublicType)Call(stream, "Hello", new[] { typeof(string) }, "x")).Info);
                Assert.Equal(service.Hello(1, 2, "z"), Call(stream, "Hello", new[] { typeof(int), typeof(int), typeof(string) }, 1, 2, "z"));
                Assert.Equal(service.Hello(new[] { 1 }), Call(stream, "Hello", new[] { typeof(int[]) }, new[] { 1 }));
            }
        }

        [Fact]
        public void TcpHostSendsNoReplyToOneWayCallsJoinsPiecesAndReportsErrors()
        {
            using (Stream stream = OpenTcp())
            {
                // This one-way call is never answered. A reply to it would be read first by the
                // next Receive, and its Id check would then fail.
                Send(stream, Request("Hello", new[] { typeof(PublicType) }, new PublicType { Info = "y" }));
                var request = Request("Hello", new[] { typeof(int) }, 5);
                byte[] data = IntellectObjectEngine.GetBytes(request);
                for (int i = 0; i < 2; i++)
                {
                    // The frame is split at byte 10: for a 60-byte frame, piece 0 holds bytes 0–9
                    // and piece 1 the other 50. Both pieces carry request.Id with Count 2, so the
                    // host must join them before it can answer.
                    byte[] piece = IntellectObjectEngine.GetBytes(new SubServiceMessage { Id = request.Id, Index = i, Count = 2, Data = data.Skip(i * 10).Take(i == 0 ? 10 : data.Length).ToArray() });
                    stream.Write(piece, 0, piece.Length);
                }
                Assert.Equal(100, IntellectObjectEngine.GetValues(new[] { typeof(int) }, Receive(stream, request.Id).Result)[0]);
                // The same Id is reused with an operation the service lacks, and the reply must
                // carry an Error.
                request.Operation = "Missing()";
                Send(stream, request);
                Assert.NotNull(Receive(stream, request.Id).Error);
            }
        }

        [Fact]
        public void PipeHostAnswersCalls()
        {
            // A fresh pipe name on each run keeps runs from meeting each other's pipes.
            string name = "svc-" + Guid.NewGuid().ToString("N");
            Open(new PipeBinding(new PipeUri("Pipe://localhost/" + name)));
            using (var pipe = new NamedPipeClientStream(".", name, PipeDirection.InOut))
            {
                pipe.Connect(5000);
                Assert.Equal(100, Call(pipe, "Hello", new[] { typeof(int) }, 5));
            }
        }
    }
}
