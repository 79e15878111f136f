/*
 * Hosts HellowWorld on a named-pipe endpoint and a TCP endpoint. It prints a message once the host
 * reports it is open, then waits on console input to keep the process running.
 */
using System;
using PeldaRo.ServiceModel.Elements;
using PeldaRo.ServiceModel.Objects;
using PeldaRo.ServiceModel.Services;

namespace ServerTest
{
    class Program
    {
        static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(HellowWorld), new Binding[] { new PipeBinding(new PipeUri("Pipe://localhost/TestService")), new TcpBinding(new TcpUri("tcp://localhost:9009/Test")) });
            host.Opened += (sender, e) =>
            {
                Console.WriteLine("Service has been opened.");
            };
            host.Open();
            Console.ReadLine();
        }
    }
}
