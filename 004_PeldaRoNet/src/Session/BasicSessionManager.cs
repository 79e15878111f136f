/*
 * Keeps registered sessions in a list guarded by locking that list, finds and removes them by
 * linear search, and uses a timer to flag sessions past their end time. Start makes the manager
 * active and creates the timer. Each tick raises SessionExpire once for each newly expired
 * session, and a tick seen while inactive stops and drops the timer. Expired sessions stay in the
 * list until a handler or caller removes them.
 */
using System;
using System.Collections.Generic;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Helper;
using PeldaRo.Timer;

namespace PeldaRo.Net.Session
{
    /// <summary>
    ///     Session管理器
    /// </summary>
    public class BasicSessionManager : ISessionManager<ISession>
    {
        public BasicSessionManager()
        {
            // No field initializer sets the list, so this check always finds null and creates it.
            if (_sessions == null)
            {
                _sessions = new List<ISession>();
            }
        }
        /// <summary>
        /// Session集合
        /// </summary>
        private List<ISession> _sessions;

        /// <summary>
        /// Session集合
        /// </summary>
        public List<ISession> Sessions
        {
            get { return _sessions; }
        }

        /// <summary>
        ///  超时检查
        /// </summary>
        protected CallBackTimeout _timer;

        /// <summary>
        ///     Session超时事件
        /// </summary>
        public event DELEGATE_SESSION_EXPIRE<ISession> SessionExpire;
        /// <summary>
        /// 是否活动
        /// </summary>
        private bool _isactive;

        /// <summary>
        /// 是否活动
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isactive;
            }
            set
            {
                // Setting this false does not stop the timer directly; the next tick sees it and
                // then stops and drops the timer.
                _isactive = value;
            }
        }

        /// <summary>
        /// 检查超时Session
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerOnTick(object sender, System.EventArgs e)
        {
            if (_isactive == true)
            {
                // Sessions returns the same list object as _sessions, so this lock shuts out
                // Register, Remove and GetSession while the tick runs.
                lock (Sessions)
                {
                    // A copy is walked, so a handler may remove the expired session from here.
                    foreach (var item in Sessions.ToArray())
                    {
                        // The comparison is strict and uses local time, and the Expire flag keeps
                        // a session that stays in the list from being reported again on later
                        // ticks.
                        if (DateTime.Now > item.EndTime && item.Expire == false)
                        {
                            item.Expire = true;
                            // Handlers run while the list is locked, on the timer's thread.
                            SessionExpireHandler(new SessionExpiredEventArgs<ISession>(item));
                        }
                    }
                }
            }
            else
            {
                // After this the manager stays idle until Start, which finds the timer null and
                // creates a new one.
                _timer.Stop();
                _timer = null;
            }
        }

        /// <summary>
        ///     Session超时事件
        /// </summary>
        /// <param name="e">事件描述</param>
        private void SessionExpireHandler(SessionExpiredEventArgs<ISession> e)
        {
            if (SessionExpire != null)
            {
                SessionExpire(this, e);
            }
        }
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="session"></param>
        public bool Register(ISession session)
        {
            lock (_sessions)
            {
                // List.Add does no duplicate check, so registering the same session or the same
                // user twice keeps both entries, and lookups by user id or code then return the
                // one added first.
                _sessions.Add(session);
            }
            return true;
        }

        /// <summary>
        /// 移除指定Session
        /// </summary>
        /// <param name="session"></param>
        public bool Remove(ISession session)
        {
            lock (_sessions)
            {
                // Returns true even when the session was not in the list; List.Remove removes only
                // the first matching entry.
                _sessions.Remove(session);
            }
            return true;
        }
        /// <summary>
        /// 移除指定Session
        /// </summary>
        /// <param name="userId"></param>
        public bool Remove(int userId)
        {
            lock (_sessions)
            {
                ISession session = null;
                // Only the first session with this user id is removed; later duplicates stay, and
                // false means none matched.
                foreach (var item in _sessions)
                {
                    if (item.UserId == userId)
                    {
                        session = item;
                        break;
                    }
                }
                if (session != null)
                {
                    _sessions.Remove(session);
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 移除指定Session
        /// </summary>
        /// <param name="sessionCode"></param>
        public bool Remove(string sessionCode)
        {
            lock (_sessions)
            {
                ISession session = null;
                foreach (var item in _sessions)
                {
                    // Codes are compared with string equality, which is ordinal and
                    // case-sensitive; a null code matches only a session whose code is null.
                    if (item.SessionCode == sessionCode)
                    {
                        session = item;
                        break;
                    }
                }
                if (session != null)
                {
                    _sessions.Remove(session);
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 获取一个Session
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public ISession GetSession(int userId)
        {
            lock (_sessions)
            {
                // Returns null when no session has this user id; with duplicates the earliest
                // registered wins.
                ISession session = null;
                foreach (var item in _sessions)
                {
                    if (item.UserId == userId)
                    {
                        session = item;
                        break;
                    }
                }

                return session;
            }
        }
        /// <summary>
        ///     获取指定会话实体
        /// </summary>
        /// <param name="sessionCode">会话码</param>
        /// <returns>会话实体</returns>
        public ISession GetSession(string sessionCode)
        {
            lock (_sessions)
            {
                ISession session = null;
                foreach (var item in _sessions)
                {
                    if (item.SessionCode == sessionCode)
                    {
                        session = item;
                        break;
                    }
                }

                return session;
            }
        }

        /// <summary>
        /// 开始
        /// </summary>
        public void Start()
        {
            if (_isactive == false)
            {
                _isactive = true;
            }
            if (_timer == null)
            {
                // Only a negative interval is refused, so zero passes this check; the check and
                // the timer creation happen only when no timer exists yet, so calling Start twice
                // keeps the first timer.
                if (SessionHelper.SessionExpireCheckTimeSpan < 0)
                {
                    throw new CheckerTimeSpanUnCorrectException();
                }
                _timer = new CallBackTimeout("SessionExpireChecker",
                                                SessionHelper.SessionExpireCheckTimeSpan, -1);
                _timer.OnTick += TimerOnTick;
                _timer.Start();
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            if (_isactive == true)
            {
                _isactive = false;
            }
            if (_timer != null)
            {
                _timer.Stop();
                // Dropping the timer lets a later Start build a fresh one with the SessionHelper
                // interval current at that time.
                _timer = null;
            }
        }
    }
}
