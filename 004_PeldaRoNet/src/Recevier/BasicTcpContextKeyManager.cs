/*
 * Keeps the live TCP connections in one collection keyed by integer and feeds their incoming bytes
 * to each connection's data handler. The constructor hands the same collection to a timeout
 * checker and starts a background loop that sweeps it every 200 ms. Each sweep marks a connection
 * with unread data as busy and queues DataProcess on the thread pool. DataProcess reads once and
 * passes the bytes asynchronously to the connection's GetDataHandler, and the busy flag is cleared
 * when that call finishes. Read errors, sweep errors and checker timeouts all go through
 * CheckerContextTimeout, which removes the connection, closes its stream and raises
 * ContextDisconnected. Every access to the collection locks on the collection object itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using PeldaRo.Basic;
using PeldaRo.Basic.Collection;
using PeldaRo.Basic.Comparer;
using PeldaRo.IO.Helper;
using PeldaRo.Net.Checker;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Hook;
using PeldaRo.Net.Message;
using PeldaRo.Net.Observer;
using PeldaRo.Net.Spy;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     普通tcp连接管理类
    /// </summary>
    public class BasicTcpContextKeyManager : IContextKeyManager<ITcpContextKey, int>, ICollection<ITcpContextKey, int>, Observer.IObservable<IObserver>
    {
        #region Members.

        /// <summary>
        ///     合约验证清理器
        /// </summary>
        private IContextKeyTimeoutTaskChecker<ITcpContextKey, int> _checker;

        /// <summary>
        ///     监视管理器
        /// </summary>
        private IMessageSpyManager<IMessageSpy> _spymanager;

        /// <summary>
        ///     消息钩子中心
        /// </summary>
        private IMessageHookList<IMessageHook> _hooklist;

        /// <summary>
        ///     当合约断开时发生
        /// </summary>
        private event DELEGATE_CONTEXT_DISCONNECTED<ITcpContextKey, int> _contextDisconnectedCallback;

        /// <summary>
        ///     观察者集合
        /// </summary>
        private List<IObserver> _observers;

        /// <summary>
        ///     当前管理器管理的tcp连接集合
        /// </summary>
        protected XSortedDirectory<int, ITcpContextKey> _contexts = new XSortedDirectory<int, ITcpContextKey>(new DescIntegerComparer());

        #endregion

        #region Constructor.

        /// <summary>
        ///     constructor
        /// </summary>
        public BasicTcpContextKeyManager()
        {
            // The observer list is created before anything else starts, so Notify always finds a
            // list.
            _observers = new List<IObserver>();

            // The checker is given the same collection instance, not a copy, so it sees every Add
            // and Remove. The timeout handler is attached before Start and Check are called, so no
            // timeout can be raised without a handler.
            _checker = new BasicTcpContextKeyTimeoutTaskChecker();
            _checker.Members = _contexts;
            _checker.ContextTimeout += CheckerContextTimeout;
            _checker.Start();
            _checker.Check();

            // TaskCheck loops forever and the returned IAsyncResult is dropped, so the sweep runs
            // for as long as the process does.
            new DelegateTaskChecker(TaskCheck).BeginInvoke(null, null);
        }

        #endregion

        #region Properties.

        /// <summary>
        ///     获取当前管理器管理的连接数
        /// </summary>
        public int ConnectionCount
        {
            // The count is read without taking the lock.
            get { return _contexts.Count; }
        }

        /// <summary>
        ///     合约验证清理器
        /// </summary>
        public IContextKeyTimeoutTaskChecker<ITcpContextKey, int> Checker
        {
            get { return _checker; }
            // The setter only replaces the reference that Clear uses. It does not set Members,
            // attach the timeout handler or start the new instance.
            set { _checker = value; }
        }

        /// <summary>
        ///     合约监视管理器
        /// </summary>
        public IMessageSpyManager<IMessageSpy> SpyManager
        {
            get { return _spymanager; }
            set { _spymanager = value; }
        }

        /// <summary>
        ///     消息钩子中心
        /// </summary>
        public IMessageHookList<IMessageHook> HookList
        {
            get { return _hooklist; }
            set { _hooklist = value; }
        }

        #endregion

        #region Events.

        /// <summary>
        ///     当合约断开时发生
        /// </summary>
        public event DELEGATE_CONTEXT_DISCONNECTED<ITcpContextKey, int> ContextDisconnected
        {
            add { _contextDisconnectedCallback += value; }
            remove { _contextDisconnectedCallback -= value; }
        }

        /// <summary>
        ///     当合约断开时发生
        /// </summary>
        protected void ContextDisconnectedHandler(ContextKeyDisconnectedEventArgs<ITcpContextKey, int> e)
        {
            // Handlers run synchronously on whichever thread detected the disconnect: the sweep
            // loop, a pool thread or the checker.
            if (_contextDisconnectedCallback != null) _contextDisconnectedCallback(this, e);
        }

        #endregion

        #region Method.

        #region Collection.

        /// <summary>
        ///     清除当前管理器拥有的所有合约
        /// </summary>
        public void Clear()
        {
            // The checker is stopped before the lock so it cannot remove entries while the
            // collection is being emptied, and started again afterwards for later connections.
            bool checking = _checker != null && _checker.IsActive;
            if (checking)
                _checker.Stop();
            lock (_contexts)
            {
                foreach (var i in _contexts)
                {
                    if (i.Value != null)
                    {
                        #region 尝试关闭tcp流
                        try
                        {
                            // Clear only closes and drops entries. It raises no
                            // ContextDisconnected event. A stream that fails to close is logged
                            // and skipped so the remaining entries are still handled.
                            i.Value.Stream.Close();
                            i.Value.Stream.Dispose();
                        }
                        catch (System.Exception)
                        {
                            Debug.WriteLine("关闭已经断开的TCP流出现错误 ! at ContextManager");
                        }
                        #endregion
                    }
                }
                _contexts.Clear();
            }
            if (checking)
                _checker.Check();
        }

        /// <summary>
        ///     获取合约key迭代器
        /// </summary>
        /// <returns>合约key迭代器</returns>
        public IEnumerable<ITcpContextKey> GetContextKeys()
        {
            // The lock is taken on the first MoveNext and held across every yield until
            // enumeration ends or the enumerator is disposed. Other threads wait on Add, Remove
            // and the sweep while a caller is looping.
            lock (_contexts)
            {
                foreach (var keyValue in _contexts)
                {
                    if (keyValue.Value == null) continue;
                    yield return keyValue.Value;
                }
            }
        }

        /// <summary>
        ///     添加合约
        /// </summary>
        /// <param name="member">合约实例</param>
        public void Add(ITcpContextKey member)
        {
            lock (_contexts)
            {
                // The connection's own Key becomes the collection key. A null member throws before
                // anything is added.
                _contexts.Add(member.Key, member);
            }
        }

        #region Eques	
        /// <summary>
        ///     判断指定的合约是否存在
        /// </summary>
        /// <param name="member">合约实例</param>
        /// <returns>true表示存在否则不存在</returns>
        public Boolean Equals(ITcpContextKey member)
        {
            // Both Equals overloads test whether a key is present in this manager. They do not
            // compare objects.
            return Equals(member.Key);
        }

        /// <summary>
        ///     判断指定的合约是否存在
        /// </summary>
        /// <param name="key">合约关键字</param>
        /// <returns>true表示存在否则不存在</returns>
        public Boolean Equals(Int32 key)
        {
            lock (_contexts)
            {
                // A null result from the indexer is taken to mean that the key is absent. Remove
                // relies on the same rule.
                return _contexts[key] != null;
            }
        }
        #endregion

        /// <summary>
        ///     通过关键字获取指定的合约
        /// </summary>
        /// <param name="key">合约的关键字</param>
        /// <returns>合约实例</returns>
        public ITcpContextKey GetMemberByKey(Int32 key)
        {
            lock (_contexts)
            {
                return _contexts[key];
            }
        }

        /// <summary>
        ///     移除指定的关键字
        /// </summary>
        /// <param name="member"></param>
        public void Remove(ITcpContextKey member)
        {
            Remove(member.Key);
        }

        /// <summary>
        ///     移除指定合约
        /// </summary>
        /// <param name="key">合约关键字</param>
        public void Remove(Int32 key)
        {
            lock (_contexts)
            {
                // Removing a key that is not present does nothing.
                if (_contexts[key] != null)
                {
                    _contexts.Remove(key);
                }
            }
        }

        #endregion

        /// <summary>
        ///     通过启用单独线程来检测当前管理器拥有的合约集合的连接状态并自动删除已经断开的合约
        /// </summary>
        protected void TaskCheck()
        {
            // These limits apply to the whole process, with 500 worker threads and 1000 I/O
            // completion threads. They are set once, when the loop starts.
            ThreadPool.SetMaxThreads(500, 1000);
            while (true)
            {
                // The count is read without the lock, so an empty manager idles cheaply.
                if (_contexts.Count <= 0)
                {
                    Thread.Sleep(200);
                    continue;
                }

                // The lock is held for the whole sweep, including the 10 ms pause after each
                // dispatch. With 5 connections that have pending data, Add and Remove wait at
                // least 50 ms.
                lock (_contexts)
                {
                    try
                    {
                        foreach (var keyValue in _contexts)
                        {
                            #region 异常状态查验
                            // If reading a connection's flags or stream throws, the connection is
                            // treated as timed out and removed in place.
                            try
                            {
                                //判断当前
                                if (keyValue.Value.IsDataProcess || !keyValue.Value.Stream.DataAvailable) continue;
                                //启用一个线程来处理消息
                                keyValue.Value.IsDataProcess = true;
                                // The flag is set before the work item is queued, so the next
                                // sweep skips this connection even if DataProcess has not started
                                // yet.
                                ThreadPool.QueueUserWorkItem(DataProcess, keyValue.Value);
                                Thread.Sleep(10);
                            }
                            catch (System.Exception e)
                            {
                                //如果当前合约不可连接触发超时验证清理器触发管理器超时事件
                                CheckerContextTimeout(this, new ContextKeyTimeoutEventArgs<ITcpContextKey, int>(keyValue.Value));
                                // The outer catch logs anything that escapes the sweep, and the
                                // loop continues after its normal 200 ms pause.
                                Debug.Write("有错误在 TcpContextKeyManager中 ： " +  e.Message);
                            }
                            #endregion
                        }
                    }
                    catch (System.Exception e)
                    {
                        //触发异常状态查验时出现问题
                        Debug.Write("有错误在 TcpContextKeyManager中 ： " + e.Message);
                    }
                }

                Thread.Sleep(200);
            }
        }

        /// <summary>
        ///     消息读入处理
        /// </summary>
        /// <param name="state">context key</param>
        protected void DataProcess(Object state)
        {
            // Writes the handling thread's hash code and whether it is a pool thread to the debug
            // output.
            Debug.WriteLine(Thread.CurrentThread.GetHashCode() + Thread.CurrentThread.IsThreadPoolThread.ToString());
            var context = (ITcpContextKey)state;
            if (context != null)
            {
                try
                {
                    if (context.Stream != null && context.Stream.GetSocket().Connected)
                    {
                        #region 读取数据
                        // One Read is made into a buffer of the connection's configured size, and
                        // it may return fewer bytes than the buffer holds. Only the count actually
                        // read is passed on.
                        var buffer = new Byte[context.RecevieBufferSize];
                        Int32 count;
                        if ((count = context.Stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            var availableBuffer = ByteArrayHelper.GetReallyData(buffer, 0, count);
                            // When nothing usable remains, the busy flag is cleared right away so
                            // the next sweep can poll this connection again.
                            if (availableBuffer == null || availableBuffer.Length <= 0)
                            {
                                context.IsDataProcess = false;
                                return;
                            }
                            
                            // The parser is called asynchronously, and the delegate is passed as
                            // the state so the callback can call EndInvoke on the same instance.
                            // The flag is cleared once parsing ends, so the next poll reads this
                            // connection's later data only after the parser is done with this.
                            var callback = new AsyncCallback(result => { ContextCallback(result); context.IsDataProcess = false; });
                            var remoteDelegate = new DelegateGetdata(context.GetDataHandler);
                            //异步方式投放数据到消息解析器中
                            remoteDelegate.BeginInvoke(new GetContextKeyDataEventArgs(availableBuffer), callback, remoteDelegate);
                        }
                        #endregion
                    }
                }
                catch (System.Exception)
                {
                    // Any failure while reading, such as a socket closed underneath, is handled as
                    // a timeout: the connection is removed, its stream closed and the disconnect
                    // event raised.
                    CheckerContextTimeout(this, new ContextKeyTimeoutEventArgs<ITcpContextKey, int>(context));
                }
            }
        }

        /// <summary>
        ///     合约超时代理
        /// </summary>
        private void CheckerContextTimeout(Object sender, ContextKeyTimeoutEventArgs<ITcpContextKey, int> e)
        {
            // The entry is removed before the stream is closed, so the sweep stops dispatching
            // this connection. The disconnect event is raised even if closing fails.
            Remove(e.Context);

            //这里主动断开连接时不需要发出消息通知
            try
            {
                e.Context.Stream.Close();
                e.Context.Stream.Dispose();
            }
            catch
            {

                Debug.WriteLine("关闭已经断开的TCP流出现错误 ! at ContextManager");
            }

            //自动触发断开事件
            ContextDisconnectedHandler(new ContextKeyDisconnectedEventArgs<ITcpContextKey, int>(e.Context));
        }

        #region ObserverImplimet

        //ObserverImplimet
        #region ObserverImplimet
        /// <summary>
        /// 获得观察者数组
        /// </summary>
        public List<IObserver> Observers
        {
            // Replacing the list is allowed, and Notify locks whichever list is current at the
            // time of the call.
            get { return _observers; }
            set { _observers = value; }
        }

        /// <summary>
        /// 通知观察者
        /// </summary>
        /// <param name="message">消息数据</param>
        public void Notify(Message.NetMessage message)
        {
            // Count is checked before the lock is taken. Each observer receives only the messages
            // its Rule accepts, and the order follows the list.
            if (_observers.Count > 0)
            {
                lock (_observers)
                {
                    foreach (var o in _observers)
                    {
                        if (!o.Rule.Check(message)) continue;
                        o.Notify(message);
                    }
                }
            }
        }
        #endregion

        #region Context Callback.

        /// <summary>
        ///     异步调用上下文
        /// </summary>
        /// <param name="result">异步结果对象</param>
        private void ContextCallback(IAsyncResult result)
        {
            // AsyncState holds the delegate instance passed as the state argument of BeginInvoke,
            // which is the instance EndInvoke needs.
            var remote = (DelegateGetdata)result.AsyncState;
            // EndInvoke completes the asynchronous call and rethrows any exception raised by the
            // parser on this pool thread, where it is logged and the connection kept.
            try
            {
                remote.EndInvoke(result);
            }
            catch (System.Exception e)
            {
                Debug.WriteLine("解析TCP数据出现错误 ： " + e.Message);
            }
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// 异步检查
        /// </summary>
        private delegate void DelegateTaskChecker();

        /// <summary>
        ///     获取数据委托
        /// </summary>
        /// <param name="e">context key获取数据事件参数</param>
        private delegate void DelegateGetdata(GetContextKeyDataEventArgs e);
    }
}
