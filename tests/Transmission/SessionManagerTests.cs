/*
 * Drives BasicSessionManager with a minimal ISession. One test looks sessions up and removes them
 * by user id and by session code; the other starts the background expiry check. Sessions are
 * registered before Start, a session counts as expired when its EndTime has already passed, and
 * Stop must end all later checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using PeldaRo.Basic.Enum;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Session;
using Xunit;

namespace PeldaRo.Tests.Transmission
{
    public class SessionManagerTests
    {
        /// <summary>
        /// Holds only the data the manager reads. Expire is set from outside, which lets the test
        /// see whether the manager marked a session.
        /// </summary>
        private class Session : ISession
        {
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public bool Expire { get; set; }
            public int UserId { get; set; }
            public SessionType UserSessionType { get; set; }
            public string SessionCode { get; set; }
            public void Dispose() { }
            public void BuildCode() { BuildCode(BasicSessionBuilder.Builder); }
            public void BuildCode(ISessionBuilder sessionBuilder) { SessionCode = sessionBuilder.Build(); }
        }

        /// <summary>
        /// A negative minutes value puts EndTime in the past, so New(2, -1) is already expired when
        /// it is registered.
        /// </summary>
        private static Session New(int userId, double minutes)
        {
            var session = new Session { UserId = userId, StartTime = DateTime.Now, EndTime = DateTime.Now.AddMinutes(minutes) };
            session.BuildCode();
            return session;
        }

        [Fact]
        public void ManagerFindsAndRemovesSessionsByUserAndByCode()
        {
            var manager = new BasicSessionManager();
            Session first = New(1, 5), second = New(2, 5);
            manager.Register(first);
            manager.Register(second);

            Assert.Same(first, manager.GetSession(1));
            Assert.Same(second, manager.GetSession(second.SessionCode));
            // Removing by user id also drops the lookup by code, so the manager keeps both indexes
            // in step.
            Assert.True(manager.Remove(1));
            Assert.False(manager.Remove(1));
            Assert.Null(manager.GetSession(first.SessionCode));
            Assert.True(manager.Remove(second.SessionCode));
            Assert.False(manager.Remove(second.SessionCode));
            Assert.Null(manager.GetSession(2));
        }

        [Fact]
        public void StartedManagerRaisesSessionExpireOnceAndStopEndsTheChecks()
        {
            var manager = new BasicSessionManager();
            var expired = new List<ISession>();
            var raised = new ManualResetEvent(false);
            var watch = Stopwatch.StartNew();
            var times = new List<long>();
            // Removing the expired session is what a handler would do; it must not cut the check short.
            manager.SessionExpire += (sender, e) =>
            {
                lock (expired)
                {
                    expired.Add(e.Session);
                    times.Add(watch.ElapsedMilliseconds);
                    if (expired.Count >= 2) raised.Set();
                }
                manager.Remove(e.Session);
            };
            Session live = New(1, 5), old = New(2, -1), older = New(4, -1);
            manager.Register(live);
            manager.Register(old);
            manager.Register(older);

            manager.Start();
            Assert.True(raised.WaitOne(5000));
            // Waiting four more check periods gives later passes the chance to report old or older
            // again; the exact list below then proves each was raised only once.
            Thread.Sleep(SessionHelper.SessionExpireCheckTimeSpan * 4);
            manager.Stop();
            lock (expired)
            {
                Assert.Equal(new ISession[] { old, older }, expired);
                // Both reports fall within half a check period of each other, so a single pass
                // found both sessions, even though the handler removed the first one during that
                // pass.
                Assert.InRange(times[1] - times[0], 0, SessionHelper.SessionExpireCheckTimeSpan / 2);
            }
            Assert.True(old.Expire);
            Assert.False(live.Expire);
            Assert.Null(manager.GetSession(2));
            Assert.Same(live, Assert.Single(manager.Sessions));

            raised.Reset();
            manager.Register(New(3, -1));
            // After Stop, a session that is already expired when registered raises nothing within
            // four check periods.
            Assert.False(raised.WaitOne(SessionHelper.SessionExpireCheckTimeSpan * 4));
        }
    }
}
