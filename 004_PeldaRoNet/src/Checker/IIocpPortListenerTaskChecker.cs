using PeldaRo.Basic;
using PeldaRo.Basic.Collection;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Checker
{
    /// <summary>
    ///     A task checker that accepts pending connections of port listeners.
    /// </summary>
    public interface IIocpPortListenerTaskChecker<TKey, TListener> : IControlable
    {
        /// <summary>
        ///     The listeners to check.
        /// </summary>
        XSortedDirectory<TKey, TListener> Members { get; set; }

        /// <summary>
        ///     Debug logger.
        /// </summary>
        IDebugLogger<IDebugLog> DebugLogger { get; set; }

        /// <summary>
        ///     True while the checker runs.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        ///     Raised for a listener that has lost its socket.
        /// </summary>
        event DELEGATE_IOCP_PORTLISTENER_DISCONNECTED<TListener> ListenerDisconnected;

        /// <summary>
        ///     Raised when checking begins.
        /// </summary>
        event DELEGATE_TASKCHECKER_BEGINWORK BeginWork;

        /// <summary>
        ///     Raised when checking ends.
        /// </summary>
        event DELEGATE_TASKCHECKER_ENDWORK EndWork;

        /// <summary>
        ///     Initializes the checker.
        /// </summary>
        void Initialize();

        /// <summary>
        ///     Starts checking the given members.
        /// </summary>
        void Check(XSortedDirectory<TKey, TListener> members);

        /// <summary>
        ///     Starts checking the current members.
        /// </summary>
        void Check();
    }
}
