/*
 * Listener contract keyed by int, with a settable port and a Listen call.
 */
namespace PeldaRo.Net.Listener
{
    public interface IPortListener : IListener<int>
    {
        int Port { get; set; }
        void Listen();
    }
}
