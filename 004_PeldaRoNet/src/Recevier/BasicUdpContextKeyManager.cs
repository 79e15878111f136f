using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using PeldaRo.Basic.Collection;
using PeldaRo.Basic.Comparer;
using PeldaRo.Net.Checker;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Hook;
using PeldaRo.Net.Observer;
using PeldaRo.Net.Spy;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     普通udp上下文管理类: holds the keys, runs the timeout checker over them and hands each
    ///     datagram to its key's GetDataHandler, connecting the key's client to the sender so that
    ///     the client's replies reach it.
    /// </summary>
    public class BasicUdpContextKeyManager : IContextKeyManager<IUdpContextKey, int>
    {
        /// <summary>
        ///     当前管理器管理的udp上下文集合
        /// </summary>
        protected XSortedDirectory<int, IUdpContextKey> _contexts = new XSortedDirectory<int, IUdpContextKey>(new DescIntegerComparer());

        /// <summary>
        ///     Starts the checker over the keys and the loop that reads their datagrams.
        /// </summary>
        public BasicUdpContextKeyManager()
        {
            Observers = new List<IObserver>();
            Checker = new BasicUdpContextKeyTimeoutTaskChecker();
            Checker.Members = _contexts;
            Checker.ContextTimeout += CheckerContextTimeout;
            Checker.Start();
            Checker.Check();
            new ThreadStart(TaskCheck).BeginInvoke(null, null);
        }

        /// <summary>
        ///     合约验证清理器
        /// </summary>
        public IContextKeyTimeoutTaskChecker<IUdpContextKey, int> Checker { get; set; }

        /// <summary>
        ///     合约监视管理器
        /// </summary>
        public IMessageSpyManager<IMessageSpy> SpyManager { get; set; }

        /// <summary>
        ///     消息钩子中心
        /// </summary>
        public IMessageHookList<IMessageHook> HookList { get; set; }

        /// <summary>
        ///     观察者集合
        /// </summary>
        public List<IObserver> Observers { get; set; }

        /// <summary>
        ///     获取当前管理器管理的上下文数
        /// </summary>
        public int ConnectionCount
        {
            get { return _contexts.Count; }
        }

        /// <summary>
        ///     当合约断开时发生
        /// </summary>
        public event DELEGATE_CONTEXT_DISCONNECTED<IUdpContextKey, int> ContextDisconnected;

        /// <summary>
        ///     添加合约
        /// </summary>
        public void Add(IUdpContextKey member)
        {
            lock (_contexts)
            {
                _contexts.Add(member.Key, member);
            }
        }

        /// <summary>
        ///     判断指定的合约是否存在
        /// </summary>
        public bool Equals(IUdpContextKey member)
        {
            return Equals(member.Key);
        }

        /// <summary>
        ///     判断指定关键字的合约是否存在
        /// </summary>
        public bool Equals(int key)
        {
            lock (_contexts)
            {
                return _contexts[key] != null;
            }
        }

        /// <summary>
        ///     通过关键字获取指定的合约
        /// </summary>
        public IUdpContextKey GetMemberByKey(int key)
        {
            lock (_contexts)
            {
                return _contexts[key];
            }
        }

        /// <summary>
        ///     移除指定合约
        /// </summary>
        public void Remove(IUdpContextKey member)
        {
            Remove(member.Key);
        }

        /// <summary>
        ///     移除指定关键字的合约
        /// </summary>
        public void Remove(int key)
        {
            lock (_contexts)
            {
                _contexts.Remove(key);
            }
        }

        /// <summary>
        ///     Stops the checker, closes every key's client and empties the manager.
        /// </summary>
        public void Clear()
        {
            Checker.Stop();
            lock (_contexts)
            {
                foreach (IUdpContextKey context in _contexts.Values)
                {
                    context.Client.Close();
                }
                _contexts.Clear();
            }
        }

        /// <summary>
        ///     获取合约key迭代器 (a copy, so the caller holds no lock)
        /// </summary>
        public IEnumerable<IUdpContextKey> GetContextKeys()
        {
            lock (_contexts)
            {
                return new List<IUdpContextKey>(_contexts.Values);
            }
        }

        /// <summary>
        ///     通知观察者: each observer whose rule accepts the message
        /// </summary>
        public void Notify(Message.NetMessage message)
        {
            lock (Observers)
            {
                foreach (IObserver observer in Observers)
                {
                    if (observer.Rule.Check(message))
                    {
                        observer.Notify(message);
                    }
                }
            }
        }

        /// <summary>
        ///     Reads every waiting datagram of every key, for the life of the process; a key whose
        ///     client fails (is closed) is removed as timed out.
        /// </summary>
        protected void TaskCheck()
        {
            while (true)
            {
                foreach (IUdpContextKey context in GetContextKeys())
                {
                    byte[] data;
                    try
                    {
                        if (context.Client.Available <= 0)
                        {
                            continue;
                        }
                        IPEndPoint remote = null;
                        data = context.Client.Receive(ref remote);
                        context.Client.Connect(remote);
                    }
                    catch (System.Exception)
                    {
                        CheckerContextTimeout(this, new ContextKeyTimeoutEventArgs<IUdpContextKey, int>(context));
                        continue;
                    }
                    context.GetDataHandler(new GetContextKeyDataEventArgs(data));
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>
        ///     合约超时: removes the key, closes its client and raises ContextDisconnected.
        /// </summary>
        private void CheckerContextTimeout(object sender, ContextKeyTimeoutEventArgs<IUdpContextKey, int> e)
        {
            Remove(e.Context);
            try
            {
                e.Context.Client.Close();
            }
            catch (System.Exception)
            {
                Debug.WriteLine("关闭已经断开的UDP客户端出现错误 ! at ContextManager");
            }
            if (ContextDisconnected != null)
            {
                ContextDisconnected(this, new ContextKeyDisconnectedEventArgs<IUdpContextKey, int>(e.Context));
            }
        }
    }
}
