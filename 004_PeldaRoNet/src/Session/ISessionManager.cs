using System.Collections.Generic;
using PeldaRo.Basic;
using PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Session
{
    /// <summary>
    ///     A manager that holds sessions and reports those that expire.
    /// </summary>
    public interface ISessionManager<T> : IControlable
    {
        /// <summary>
        ///     The registered sessions.
        /// </summary>
        List<T> Sessions { get; }

        /// <summary>
        ///     True while expired sessions are checked for.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        ///     Raised once for each session that expires.
        /// </summary>
        event DELEGATE_SESSION_EXPIRE<T> SessionExpire;

        /// <summary>
        ///     Registers a session.
        /// </summary>
        bool Register(T session);

        /// <summary>
        ///     Removes a session.
        /// </summary>
        bool Remove(T session);

        /// <summary>
        ///     Removes the session of a user.
        /// </summary>
        bool Remove(int userId);

        /// <summary>
        ///     Removes the session with a session code.
        /// </summary>
        bool Remove(string sessionCode);

        /// <summary>
        ///     Gets the session of a user.
        /// </summary>
        T GetSession(int userId);

        /// <summary>
        ///     Gets the session with a session code.
        /// </summary>
        T GetSession(string sessionCode);
    }
}
