using System;
using PeldaRo.Net.Recevier;
using PeldaRo.Logger.LogObject;
using PeldaRo.Logger;
using PeldaRo.Basic.Collection;
using PeldaRo.Net.EventArgs;
using PeldaRo.Checker;
using PeldaRo.Configurations;

namespace PeldaRo.Net.Checker
{
    /// <summary>
    /// 基本的Udp上下文键超时检查器
    /// </summary>
    public class BasicUdpContextKeyTimeoutTaskChecker : IContextKeyTimeoutTaskChecker<IUdpContextKey, Int32>
    {
        #region Member ...
        /// <summary>
        /// 要检查的成员
        /// </summary>
        private XSortedDirectory<Int32, IUdpContextKey> _members;
        /// <summary>
        /// 检查循环: the running loop, waited for before another starts
        /// </summary>
        private IAsyncResult _loop;
        #endregion
        #region Event ...
        /// <summary>
        /// 超时事件
        /// </summary>
        public event DELEGATE_CONTEXT_TIMEOUT<IUdpContextKey, Int32> ContextTimeout;
        /// <summary>
        /// 上下文超时触发器
        /// </summary>
        /// <param name="e"></param>
        private void ContextTimeoutHandler(ContextKeyTimeoutEventArgs<IUdpContextKey, Int32> e)
        {
            if (ContextTimeout != null)
            {
                ContextTimeout(this, e);
            }
        }
        /// <summary>
        /// 开始工作触发事件
        /// </summary>
        public event DELEGATE_TASKCHECKER_BEGINWORK BeginWork;
        /// <summary>
        /// 开始工作触发器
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
        /// 结束工作触发事件
        /// </summary>
        public event DELEGATE_TASKCHECKER_ENDWORK EndWork;
        /// <summary>
        /// 结束工作触发器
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
        #region Log ...
        /// <summary>
        /// 调试信息
        /// </summary>
        private IDebugLogger<IDebugLog> _debuglogger;
        /// <summary>
        /// 调试信息
        /// </summary>
        public IDebugLogger<IDebugLog> DebugLogger
        {
            get { return _debuglogger; }
            set { _debuglogger = value; }
        }
        #endregion
        #region Initialize
        /// <summary>
        /// 初始化服务
        /// </summary>
        public void Initialize()
        {

        }
        #endregion
        #region Check ...
        /// <summary>
        /// 检查器
        /// </summary>
        protected void TaskCheck()
        {
            // Loops on a thread-pool thread and stops only when the active flag is cleared.
            while (true)
            {
                if (!_isactive)
                    return;
                // Locks on the member collection itself, so code that changes the collection has
                // to take the same lock.
                lock (_members)
                {
                    foreach (var item in _members)
                    {
                        // The timeout event is raised only for entries whose value is null, and
                        // the event carries that null key.
                        if (item.Value == null)
                            ContextTimeoutHandler(new ContextKeyTimeoutEventArgs<IUdpContextKey, Int32>(item.Value));
                    }
                }
                // Waits half a second between passes, so a key is reported at most about 500 ms
                // late.
                System.Threading.Thread.Sleep(500);

            }
        }

        /// <summary>
        /// Used only so BeginInvoke can run TaskCheck asynchronously.
        /// </summary>
        protected delegate void DelegateTaskChecker();

        /// <summary>
        /// 要检查的成员
        /// </summary>
        public XSortedDirectory<Int32, IUdpContextKey> Members
        {
            get { return _members; }
            set { _members = value; }
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="members"></param>
        public void Check(XSortedDirectory<Int32, IUdpContextKey> members)
        {
            // Without members there is nothing to lock or scan.
            if (members == null)
                throw new Exception.CheckerMemberNotFoundException();

            _members = members;
            // Restarting raises EndWork before BeginWork, and waits for the earlier loop to wake
            // and see the cleared flag, so it never runs beside the new one.
            if (_isactive)
            {
                _isactive = false;
                EndWorkHandler(new EventArgs.TaskCheckerEndWorkEventArgs());
            }
            if (_loop != null)
                _loop.AsyncWaitHandle.WaitOne();
            _isactive = true;
            BeginWorkHandler(new EventArgs.TaskCheckerBeginWorkEventArgs());
            DelegateTaskChecker del = new DelegateTaskChecker(TaskCheck);
            //开始异步检查
            _loop = del.BeginInvoke(null, null);
        }

        /// <summary>
        /// 检查
        /// </summary>
        public void Check()
        {
            // Checks the current Members again; throws if none have been set.
            Check(_members);
        }

        #region IsActive
        private bool _isactive = false;
        /// <summary>
        /// 检查服务是否可用
        /// </summary>
        public bool IsActive
        {
            get { return _isactive; }
        }
        #endregion
        #region Start
        /// <summary>
        /// 开始服务
        /// </summary>
        public void Start()
        {
            // On an idle checker Check starts the checking loop and raises BeginWork; an active
            // one only raises BeginWork again.
            if (!_isactive)
                Check(_members);
            else
                BeginWorkHandler(new TaskCheckerBeginWorkEventArgs());
        }
        #endregion
        #region Stop
        /// <summary>
        /// 停止服务
        /// </summary>
        public void Stop()
        {
            if (_isactive)
                _isactive = false;

            // EndWork is raised even if the checker was not active.
            EndWorkHandler(new TaskCheckerEndWorkEventArgs());
        }
        #endregion
        #endregion
    }
}
