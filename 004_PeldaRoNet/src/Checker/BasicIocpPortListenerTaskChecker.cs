using System;
using System.Collections.Generic;
using System.Diagnostics;
using PeldaRo.Basic.Collection;
using PeldaRo.Checker;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Listener;

namespace PeldaRo.Net.Checker
{
    /// <summary>
    ///     基本的Iocp端口监听检测器
    /// </summary>
    /// <typeparam name="TListenerInfo"></typeparam>
    public class BasicIocpPortListenerTaskChecker<TListenerInfo>
        :
            IIocpPortListenerTaskChecker<int, ITcpIocpListener<TListenerInfo>>
        where TListenerInfo : IPortListenerInfomation
    {
        #region Field
        /// <summary>
        ///     成员
        /// </summary>
        private XSortedDirectory<int, ITcpIocpListener<TListenerInfo>> _members;
        /// <summary>
        ///     监听器断开
        /// </summary>
        public event DELEGATE_IOCP_PORTLISTENER_DISCONNECTED<ITcpIocpListener<TListenerInfo>> ListenerDisconnected;
        /// <summary>
        ///     开始工作
        /// </summary>
        public event DELEGATE_TASKCHECKER_BEGINWORK BeginWork;
        /// <summary>
        ///     结束工作
        /// </summary>
        public event DELEGATE_TASKCHECKER_ENDWORK EndWork;
        /// <summary>
        ///     调试记录器
        /// </summary>
        private IDebugLogger<IDebugLog> _debuglogger;
        /// <summary>
        ///     活动
        /// </summary>
        private bool _isactive;
        /// <summary>
        ///     检查循环: the running loop, waited for before another starts
        /// </summary>
        private IAsyncResult _loop;
        #endregion
        #region Property
        /// <summary>
        ///     成员
        /// </summary>
        public XSortedDirectory<int, ITcpIocpListener<TListenerInfo>> Members
        {
            get
            {
                return _members;
            }
            set
            {
                _members = value;
            }
        }
        /// <summary>
        ///     调试记录器
        /// </summary>
        public IDebugLogger<IDebugLog> DebugLogger
        {
            get
            {
                return _debuglogger;
            }
            set
            {
                _debuglogger = value;
            }
        }
        /// <summary>
        ///     活动
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isactive;
            }
        }
        /// <summary>
        ///     初始化
        /// </summary>
        public void Initialize()
        {
        }
        #endregion
        #region Method
        /// <summary>
        ///     任务检查
        /// </summary>
        protected void TaskCheck()
        {
            // The loop runs until _isactive is cleared by Stop or by a new Check call; a cleared
            // flag is only seen after the current pass and its 500 ms sleep, and a new Check waits
            // for that.
            while (_isactive)
            {
                // If Members is set to null while running, the loop ends for good, without raising
                // EndWork and without clearing _isactive.
                if (_members == null)
                {
                    return;
                }
                // Code that changes Members should lock the same collection, or the enumeration
                // below can throw and the whole pass is dropped.
                lock (_members)
                {
                    // An exception from one listener's Pending or from an event handler is logged and
                    // the pass goes on with the next listener; one from the enumeration itself
                    // skips the rest of this pass, and the loop still goes on.
                    try
                    {
                        foreach (KeyValuePair<int, ITcpIocpListener<TListenerInfo>> item in _members)
                        {
                            try
                            {
                                // A listener whose Listener is null is reported again on every
                                // pass until it is removed from Members.
                                if (item.Value.Listener == null)
                                {
                                    ListenerDisconnectedHandler(new IocpPortListenerDisconnectedEventArgs<ITcpIocpListener<TListenerInfo>>(item.Value));
                                }
                                else
                                {
                                    if (item.Value.Listener.Pending())
                                    {
                                        GetConnection(item.Value);
                                    }
                                }
                            }
                            catch (System.Exception e)
                            {
                                Debug.WriteLine(e.Message);
                                Debug.WriteLine("检查监听器出现错误!!");
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.WriteLine(e.Message);
                        Debug.WriteLine("循环检查出现错误!!");
                    }
                }
                // Polling interval: each listener is checked for pending connections at most about
                // twice a second.
                System.Threading.Thread.Sleep(500);
            }
        }
        /// <summary>
        ///     获取连接
        /// </summary>
        /// <param name="listener"></param>
        protected void GetConnection(ITcpIocpListener<TListenerInfo> listener)
        {
            listener.GetPedding();
        }
        /// <summary>
        ///     检查
        /// </summary>
        /// <param name="members">成员</param>
        public void Check(XSortedDirectory<int, ITcpIocpListener<TListenerInfo>> members)
        {
            // Check(), Start and Stop all go through here, so an unset Members makes them throw.
            if (members == null)
            {
                throw new CheckerMemberNotFoundException();
            }

            _members = members;
            // Restarting clears the flag and waits for the old loop to see it and end, so only one
            // loop runs at a time.
            if (_isactive)
            {
                _isactive = false;
                EndWorkHandler(new TaskCheckerEndWorkEventArgs());
            }
            if (_loop != null)
            {
                _loop.AsyncWaitHandle.WaitOne();
            }

            _isactive = true;
            BeginWorkHandler(new TaskCheckerBeginWorkEventArgs());
            // Runs TaskCheck on a thread-pool thread; EndInvoke is never called, so exceptions
            // escaping it are lost.
            _loop = new DelegateTaskChecker(TaskCheck).BeginInvoke(null, null);
        }
        /// <summary>
        ///     监听器断开
        /// </summary>
        /// <param name="e"></param>
        private void ListenerDisconnectedHandler(IocpPortListenerDisconnectedEventArgs<ITcpIocpListener<TListenerInfo>> e)
        {
            if (ListenerDisconnected != null)
            {
                ListenerDisconnected(this, e);
            }
        }
        /// <summary>
        ///     开始工作
        /// </summary>
        /// <param name="e"></param>
        private void BeginWorkHandler(TaskCheckerBeginWorkEventArgs e)
        {
            if (BeginWork != null)
            {
                BeginWork(this, e);
            }
        }
        /// <summary>
        ///     检查
        /// </summary>
        public void Check()
        {
            Check(_members);
        }
        /// <summary>
        ///     结束工作
        /// </summary>
        /// <param name="e"></param>
        private void EndWorkHandler(TaskCheckerEndWorkEventArgs e)
        {
            if (EndWork != null)
            {
                EndWork(this, e);
            }
        }
        #endregion
        #region Implementation of IControlable
        /// <summary>
        ///     开始检测
        /// </summary>
        public void Start()
        {
            // Check starts the loop and raises BeginWork itself; Start on an active checker only
            // raises BeginWork again.
            if (!_isactive)
            {
                Check(_members);
            }
            else
            {
                BeginWorkHandler(new TaskCheckerBeginWorkEventArgs());
            }
        }

        /// <summary>
        ///     停止检测
        /// </summary>
        public void Stop()
        {
            if (_isactive)
            {
                _isactive = false;
            }
            // EndWork is raised even when the checker was already stopped.
            EndWorkHandler(new TaskCheckerEndWorkEventArgs());
        }
        #endregion
        #region Delegate
        /// <summary>
        ///     任务检查委托
        /// </summary>
        private delegate void DelegateTaskChecker();
        #endregion
    }
}
