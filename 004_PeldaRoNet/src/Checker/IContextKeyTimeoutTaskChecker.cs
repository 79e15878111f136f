using PeldaRo.Basic;
using PeldaRo.Basic.Collection;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Recevier;

namespace PeldaRo.Net.Checker
{
    /// <summary>
    ///     A task checker that finds context keys that have timed out.
    /// </summary>
    public interface IContextKeyTimeoutTaskChecker<TContextKey, TKey> : IControlable
        where TContextKey : IContextKey<TKey>
    {
        /// <summary>
        ///     The context keys to check.
        /// </summary>
        XSortedDirectory<TKey, TContextKey> Members { get; set; }

        /// <summary>
        ///     Debug logger.
        /// </summary>
        IDebugLogger<IDebugLog> DebugLogger { get; set; }

        /// <summary>
        ///     True while the checker runs.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        ///     Raised for a context key that has timed out.
        /// </summary>
        event DELEGATE_CONTEXT_TIMEOUT<TContextKey, TKey> ContextTimeout;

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
        void Check(XSortedDirectory<TKey, TContextKey> members);

        /// <summary>
        ///     Starts checking the current members.
        /// </summary>
        void Check();
    }
}
