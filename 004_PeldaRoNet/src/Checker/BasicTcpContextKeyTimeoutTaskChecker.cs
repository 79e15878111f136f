using System;
using System.Diagnostics;
using System.Threading;
using PeldaRo.Basic.Collection;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Recevier;

namespace PeldaRo.Net.Checker
{
    /// <summary>
    /// 表示一个基本Tcp环境超时任务检查器
    /// </summary>
    public class BasicTcpContextKeyTimeoutTaskChecker : IContextKeyTimeoutTaskChecker<ITcpContextKey, int>
    {
        #region Members

        /// <summary>
        /// 成员列表
        /// </summary>
        private XSortedDirectory<int, ITcpContextKey> _members;

        #endregion

        #region Event

        /// <summary>
        /// 环境键超时事件
        /// </summary>
        public event DELEGATE_CONTEXT_TIMEOUT<ITcpContextKey, int> ContextTimeout;

        /// <summary>
        /// 当开始工作时被激发
        /// </summary>
        public event DELEGATE_TASKCHECKER_BEGINWORK BeginWork;
        
        /// <summary>
        /// 工作结束时被激发
        /// </summary>
        public event DELEGATE_TASKCHECKER_ENDWORK EndWork;

        #endregion

        #region Memebers

        /// <summary>
        /// 定义任务委托
        /// </summary>
        private delegate void DelegateTaskChecker();

        /// <summary>
        /// 日志输出器
        /// </summary>
        private IDebugLogger<IDebugLog> _debuglogger;
        
        /// <summary>
        /// 是否为有效的
        /// </summary>
        private bool _isactive;

        /// <summary>
        /// 检查循环: the running loop, waited for before another starts
        /// </summary>
        private IAsyncResult _loop;

        #endregion

        #region Task

        /// <summary>
        /// 任务检查函数
        /// </summary>
        protected void TaskCheck()
        {
            while (_isactive)
            {
                lock (_members)
                {
                    try
                    {
                        // Each pass walks the members in ascending key order while the lock is held.
                        // ContextTimeout handlers run on this background thread inside that lock.
                        foreach (var item in _members)
                        {
                            try
                            {
                                if (!item.Value.Stream.GetConnectionState())
                                {
                                    _members.Remove(item.Value.Key);

                                    //激发时间参数
                                    ContextTimeoutHandler(new ContextKeyTimeoutEventArgs<ITcpContextKey, int>(item.Value));

                                    // Removing an entry invalidates the running enumeration, so the
                                    // pass ends here. At most one dead context is dropped this way per
                                    // pass, and further dead contexts wait for the next pass.
                                    break;
                                }
                            }
                            catch (System.Exception)
                            {
                                _members.Remove(item.Value.Key);

                                //激发时间参数
                                ContextTimeoutHandler(new ContextKeyTimeoutEventArgs<ITcpContextKey, int>(item.Value));
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.WriteLine(e.Message);
                        Debug.WriteLine("循环检查出现错误 !!");
                    }
                }
                // Passes are 500 ms apart, so clearing _isactive takes effect only after the
                // current pass and its sleep.
                Thread.Sleep(500);
            }
        }

        #endregion

        #region IContextKeyTimeoutTaskChecker Members

        /// <summary>
        /// 获取或设置成员对象
        /// </summary>
        public XSortedDirectory<int, ITcpContextKey> Members
        {
            get { return _members; }
            set { _members = value; }
        }

        /// <summary>
        /// 对成员辅助任务检查
        /// </summary>
        /// <param name="members">成员对象</param>
        public void Check(XSortedDirectory<int, ITcpContextKey> members)
        {
            // Check requires a collection and replaces the one held before.
            if (members == null)
                throw new Exception.CheckerMemberNotFoundException();
            _members = members;

            if (_isactive)
            {
                // EndWork is raised for the earlier run before BeginWork for the new one.
                _isactive = false;

                EndWorkHandler(new TaskCheckerEndWorkEventArgs());
            }
            // The earlier loop ends once it sees the cleared flag; it is waited for so that only
            // one loop runs.
            if (_loop != null)
            {
                _loop.AsyncWaitHandle.WaitOne();
            }
            _isactive = true;

            //激发开始工作检查处理
            BeginWorkHandler(new TaskCheckerBeginWorkEventArgs());
            //异步任务
            _loop = new DelegateTaskChecker(TaskCheck).BeginInvoke(null, null);
        }

        /// <summary>
        /// 对当前成员进行检查
        /// </summary>
        public void Check()
        {
            Check(_members);
        }

        /// <summary>
        /// 获取或设置日志输出器
        /// </summary>
        public IDebugLogger<IDebugLog> DebugLogger
        {
            get { return _debuglogger; }
            set { _debuglogger = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 获取一个值，该值表示当前检查器是否有效
        /// </summary>
        public bool IsActive
        {
            get { return _isactive; }
        }

        /// <summary>
        /// 开始工作
        /// </summary>
        public void Start()
        {
            // Start on an idle checker goes through Check, which begins the loop and raises
            // BeginWork. BeginWork is raised even when already active.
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
        /// 停止工作
        /// </summary>
        public void Stop()
        {
            if (_isactive)
            {
                _isactive = false;
            }
            // EndWork is raised even when the checker was not active.
            EndWorkHandler(new TaskCheckerEndWorkEventArgs());
        }

        #endregion

        #region Private Method

        /// <summary>
        /// 环境键超时处理
        /// </summary>
        /// <param name="e">事件参数</param>
        private void ContextTimeoutHandler(ContextKeyTimeoutEventArgs<ITcpContextKey, int> e)
        {
            if (ContextTimeout != null)
                ContextTimeout(this, e);
        }

        /// <summary>
        /// 开始工作处理
        /// </summary>
        /// <param name="e">事件参数</param>
        private void BeginWorkHandler(TaskCheckerBeginWorkEventArgs e)
        {
            if (BeginWork != null)
                BeginWork(this, e);
        }

        /// <summary>
        /// 结束工作处理
        /// </summary>
        /// <param name="e">事件参数</param>
        private void EndWorkHandler(TaskCheckerEndWorkEventArgs e)
        {
            if (EndWork != null)
                EndWork(this, e);
        }

        #endregion
    }
}
