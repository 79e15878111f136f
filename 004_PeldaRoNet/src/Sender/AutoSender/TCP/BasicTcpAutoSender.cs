/*
 * Queues NetMessages by priority and writes them to an XNetworkStream from a background loop.
 * Initialize builds four queues (High, Normal, Low, Disclard) and starts Task through an
 * asynchronous delegate call. Add puts a message into the queue for its priority, and Task empties
 * the queues in that fixed priority order. Send turns each message into bytes and writes it while
 * holding a lock on the stream. The queue list and each queue object are the lock objects shared
 * by Add, Clear, GetInnerQueue and the loop. Only the Disclard queue is bounded, by
 * DisclaredIndex, and each message it drops raises DataDisclare.
 */
using System;
using PeldaRo.Basic.Enum;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Message;
using PeldaRo.Net.QueueObject;

namespace PeldaRo.Net.Sender.AutoSender.TCP
{
    /// <summary>
    /// Tcp自动发送类
    /// </summary>
    public class BasicTcpAutoSender : ITcpAutoSender<NetMessage>
    {
        #region protected methods

        /// <summary>
        /// 发送任务
        /// </summary>
        protected delegate void TASK_SENDMESSAGE();

        #endregion

        #region .ctor

        /// <summary>
        /// 初始化Tcp自动发送类
        /// </summary>
        public BasicTcpAutoSender()
            : this(null, NetHelper.DefaultDecleardSize)
        {
        }

        /// <summary>
        /// 初始化Tcp自动发送类
        /// </summary>
        /// <param name="serverStream"></param>
        public BasicTcpAutoSender(XNetworkStream serverStream)
            : this(serverStream, NetHelper.DefaultDecleardSize)
        {
        }

        /// <summary>
        /// 初始化Tcp自动发送类
        /// </summary>
        /// <param name="serverStream"></param>
        /// <param name="disclareIndex"></param>
        public BasicTcpAutoSender(XNetworkStream serverStream, int disclareIndex)
        {
            // The stream may be null here; Task then polls until ServerStream is set, and Send
            // throws until then.
            _serverstream = serverStream;
            // Stored without a check; a negative value only fails when Add targets the Disclard
            // queue.
            _disclareindex = disclareIndex;
            // Initialize starts the send loop, so the constructor returns with the loop already
            // running on another thread.
            Initialize();
        }

        #endregion

        #region protected members

        /// <summary>
        /// 连接发送队列
        /// </summary>
        protected System.Collections.Generic.List<IQueueObject<NetMessage>> _queues;

        #endregion

        #region ITcpAutoSender<NetMessage> 成员

        /// <summary>
        /// Shared by Send and the loop, and also used as the lock object for writes.
        /// </summary>
        private XNetworkStream _serverstream;

        /// <summary>
        /// 服务器流
        /// </summary>
        public XNetworkStream ServerStream
        {
            get { return _serverstream; }
            // Setting a stream after construction lets a loop that is waiting for one start within
            // about 100 ms.
            set { _serverstream = value; }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="message"></param>
        public void Send(NetMessage message)
        {
            // A missing stream is an error here, unlike the checks below, which drop the message
            // quietly.
            if (_serverstream == null)
            {
                throw new ServerStreamHasNullException();
            }

            // Only messages whose header is flagged Normal are written; a null message, a null
            // header or any other flag returns without error, so a message already dequeued by the
            // loop is lost.
            if (message == null || message.Header == null ||
                message.Header.MessageFlagType != NetMessageFlagType.Normal)
            {
                return;
            }

            var data = NetHelper.GetNetMessageData(message);

            // A stream that cannot be written drops the message, and the loop's own CanWrite check
            // ends it on its next pass.
            if (!_serverstream.CanWrite)
            {
                return;
            }

            #region 发送

            // Locking the stream stops a direct Send and the loop's Send from mixing the bytes of
            // two messages; Flush pushes each message out at once.
            lock (_serverstream)
            {
                _serverstream.Write(data, 0, data.Length);
                _serverstream.Flush();
            }

            #endregion
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            // Each queue is locked as it is cleared, as Add and the send loop lock it.
            lock (_queues)
            {
                foreach (var queue in _queues)
                {
                    lock (queue)
                    {
                        queue.Members.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        /// <param name="dataPriority"></param>
        public void Clear(DataPriority dataPriority)
        {
            // A priority with no queue clears nothing here, whereas Add throws for the same case.
            var queue = GetInnerQueue(dataPriority);
            if (queue != null)
            {
                lock (queue)
                {
                    queue.Members.Clear();
                }
            }
        }

        /// <summary>
        /// Size limit for the Disclard queue only, read by Add on every call.
        /// </summary>
        private int _disclareindex;

        /// <summary>
        /// 数据丢弃临界点
        /// </summary>
        public int DisclaredIndex
        {
            get { return _disclareindex; }
            set { _disclareindex = value; }
        }

        /// <summary>
        /// 获取内部队列
        /// </summary>
        /// <param name="dataPriority"></param>
        /// <returns></returns>
        public IQueueObject<NetMessage> GetInnerQueue(DataPriority dataPriority)
        {
            // Searches the four queues under the list lock; the first queue with a matching
            // priority is returned, and null when none matches.
            lock (_queues)
            {
                foreach (var queue in _queues)
                {
                    if (queue.QueuePriority == dataPriority)
                    {
                        return queue;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 增加指定优先级的元素
        /// </summary>
        /// <param name="member"></param>
        /// <param name="dataPriority"></param>
        /// <exception cref="QueueNotFoundException">
        /// 队列未找到。
        /// </exception>
        public void Add(NetMessage member, DataPriority dataPriority)
        {
            // The lookup runs outside the queue lock; the queue object stays the same unless
            // Initialize rebuilds the list.
            var queue = GetInnerQueue(dataPriority);
            if (queue == null)
            {
                throw new QueueNotFoundException();
            }
            lock (queue)
            {
                // High, Normal and Low grow without limit while the loop falls behind; only this
                // queue is trimmed.
                if (queue.QueuePriority == DataPriority.Disclard)
                {
                    // The limit is checked here rather than in its setter, so a bad limit only
                    // shows when a message goes to the Disclard queue.
                    if (_disclareindex < 0)
                    {
                        throw new DisclareIndexUnCorrectException();
                    }
                    // Oldest entries are removed until one slot is left under the limit, so the
                    // queue never holds more than the limit after the add. Example: limit 3 with 5
                    // queued removes 3, leaving 2, then the new message makes 3. A limit of 0
                    // keeps just the newest message.
                    if (queue.Members.Count >= _disclareindex)
                    {
                        while (queue.Members.Count > 0 && queue.Members.Count >= _disclareindex)
                        {
                            queue.Members.Dequeue();
                            // One event per dropped message, raised on the caller's thread while
                            // the queue lock is held; the args are built with no arguments, so
                            // they do not identify the dropped message.
                            DataDisclareHandler(new QueueDataDisclareEventArgs());
                        }
                    }
                }
                queue.Members.Enqueue(member);
            }
        }

        /// <summary>
        /// 队列数据丢弃分发事件
        /// </summary>
        public event DELEGATE_QUEUE_DISCLARE DataDisclare;

        /// <summary>
        /// 数据丢弃处理
        /// </summary>
        /// <param name="e"></param>
        public void DataDisclareHandler(QueueDataDisclareEventArgs e)
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot cause a null call.
            var handler = DataDisclare;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 队列为空事件
        /// </summary>
        public event DELEGATE_QUEUE_EMPTY QueueEmpty;

        /// <summary>
        /// 队列为空处理
        /// </summary>
        /// <param name="e"></param>
        public void QueueEmptyHandler(QueueEmptyEventArgs e)
        {
            var handler = QueueEmpty;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region ISending<NetMessage> 成员

        private IDebugLogger<IDebugLog> _debuglogger;

        /// <summary>
        /// 调试日志对象
        /// </summary>
        public IDebugLogger<IDebugLog> DebugLogger
        {
            get { return _debuglogger; }
            set { _debuglogger = value; }
        }

        #endregion

        #region IInitialize 成员
        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // Calling Initialize again replaces the queues with fresh empty ones, dropping queued
            // messages, and starts a further send loop alongside any loop already running.
            if (_queues == null)
            {
                _queues = new System.Collections.Generic.List<IQueueObject<NetMessage>>();
            }
            else
            {
                _queues.Clear();
            }

            // List order only affects lookup; the loop takes its priority from its own fixed
            // order.
            _queues.Add(new BasicQueueObject<NetMessage>(DataPriority.High));
            _queues.Add(new BasicQueueObject<NetMessage>(DataPriority.Normal));
            _queues.Add(new BasicQueueObject<NetMessage>(DataPriority.Low));
            _queues.Add(new BasicQueueObject<NetMessage>(DataPriority.Disclard));

            //启动发送线程
            var task = new TASK_SENDMESSAGE(Task);
            // BeginInvoke runs Task on a thread pool thread; passing the delegate as state lets
            // TaskEnded call EndInvoke on it and see any exception Task threw.
            task.BeginInvoke(TaskEnded, task);
        }

        #endregion

        #region IDisposable 成员
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Messages still queued are dropped, and the stream is not closed here.
            _queues.Clear();
            _queues = null;
        }
        #endregion

        #region IMetadata<string> 成员
        /// <summary>
        /// IpAddress, Port and Key are only stored; nothing in this class reads them or opens a
        /// stream from them.
        /// </summary>
        private string _ipaddress;
        /// <summary>
        /// Ip地址
        /// </summary>
        public string IpAddress
        {
            get { return _ipaddress; }
            set { _ipaddress = value; }
        }
        private int _port;
        /// <summary>
        /// 端口号
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        private string _key;
        /// <summary>
        /// 关键字
        /// </summary>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// 队列发送处理
        /// </summary>
        protected void Task()
        {
            // The loop waits for a stream, then ends for good once the stream stops being
            // writable; only another Initialize starts a new one.
            while (_serverstream == null)
            {
                // Polls every 100 ms until a stream has been assigned.
                System.Threading.Thread.Sleep(100);
            }
            // CanWrite is checked once per pass; if the stream closes partway through emptying a
            // queue, Send drops the remaining messages of that queue.
            while (_serverstream.CanWrite)
            {
                // After any queue is emptied, continue brings control back here, so steady High
                // traffic keeps the lower queues waiting. Example: with High and Low both
                // non-empty, pass one empties High and sleeps 50 ms; pass two finds High and
                // Normal empty, raising QueueEmpty for each, then empties Low.
                var highQueue = GetInnerQueue(DataPriority.High);
                if (highQueue != null && highQueue.Members.Count > 0)
                {
                    // The lock is held for the whole drain, so Add for this priority blocks until
                    // the queue is empty; the inner while rechecks Count because a Clear can run
                    // between the unlocked check and the lock.
                    lock (highQueue)
                    {
                        while (highQueue.Members.Count > 0)
                        {
                            // An exception from Send leaves the loop and reaches TaskEnded;
                            // messages still in the queue stay there.
                            Send(highQueue.Members.Dequeue());
                        }
                    }
                    System.Threading.Thread.Sleep(50);
                    continue;
                }
                #region 如果队列为空
                // Raised on every pass that finds High empty, so when all queues are idle each of
                // the four events fires roughly every 100 ms.
                QueueEmptyHandler(new QueueEmptyEventArgs(DataPriority.High));
                #endregion

                var normalQueue = GetInnerQueue(DataPriority.Normal);
                if (normalQueue != null && normalQueue.Members.Count > 0)
                {
                    lock (normalQueue)
                    {
                        while (normalQueue.Members.Count > 0)
                        {
                            Send(normalQueue.Members.Dequeue());
                        }
                    }
                    System.Threading.Thread.Sleep(50);
                    continue;
                }
                #region 如果队列为空
                QueueEmptyHandler(new QueueEmptyEventArgs(DataPriority.Normal));
                #endregion

                var lowQueue = GetInnerQueue(DataPriority.Low);
                if (lowQueue != null && lowQueue.Members.Count > 0)
                {
                    lock (lowQueue)
                    {
                        while (lowQueue.Members.Count > 0)
                        {
                            Send(lowQueue.Members.Dequeue());
                        }
                    }
                    System.Threading.Thread.Sleep(50);
                    continue;
                }
                #region 如果队列为空
                QueueEmptyHandler(new QueueEmptyEventArgs(DataPriority.Low));
                #endregion

                // The Disclard queue is sent last, and only once the other three are empty.
                var disclareQueue = GetInnerQueue(DataPriority.Disclard);
                if (disclareQueue != null && disclareQueue.Members.Count > 0)
                {
                    lock (disclareQueue)
                    {
                        while (disclareQueue.Members.Count > 0)
                        {
                            Send(disclareQueue.Members.Dequeue());
                        }
                    }
                    System.Threading.Thread.Sleep(50);
                    continue;
                }
                #region 如果队列为空
                QueueEmptyHandler(new QueueEmptyEventArgs(DataPriority.Disclard));
                #endregion
                // The idle wait used when all four queues are empty; after emptying a queue the
                // wait is only 50 ms.
                System.Threading.Thread.Sleep(100);
            }

        }

        /// <summary>
        /// 发送线程结束: whatever ended the loop is logged, and after a failed write the loop
        /// starts again on the next message while the stream can still be written
        /// </summary>
        /// <param name="result"></param>
        private void TaskEnded(IAsyncResult result)
        {
            // EndInvoke rethrows any exception Task raised, which is how send errors reach the
            // catch below.
            try
            {
                ((TASK_SENDMESSAGE)result.AsyncState).EndInvoke(result);
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("发送队列数据时出现错误 ： " + e.Message);
                // Only an IOException restarts the loop, and only while the stream still reports
                // writable; any other exception leaves the sender with no loop until Initialize
                // runs again.
                if (e is System.IO.IOException && _serverstream.CanWrite)
                {
                    // The new loop begins again at the High queue; the message whose write failed
                    // was already dequeued and is not sent again.
                    var task = new TASK_SENDMESSAGE(Task);
                    task.BeginInvoke(TaskEnded, task);
                }
            }
        }
        #endregion
    }
}
