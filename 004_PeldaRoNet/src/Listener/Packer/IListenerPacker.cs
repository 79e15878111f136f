/*
 * Port listener that also carries a settable message hook list and a message spy manager.
 */
using PeldaRo.Net.Hook;
using PeldaRo.Net.Spy;

namespace PeldaRo.Net.Listener.Packer
{
    public interface IListenerPacker : IPortListener
    {
        IMessageHookList<IMessageHook> HookList { get; set; }
        IMessageSpyManager<IMessageSpy> SpyManager { get; set; }
    }
}
