using PeldaRo.Net.Channel;
using PeldaRo.Net.Listener;
using PeldaRo.Net.Message;
using PeldaRo.Net.Recevier;

namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     通道已连接
    /// </summary>
    public delegate void DELEGATE_CHANNEL_CONNECTED<IInfomation>(object sender, ChannelConnectedEventArgs<IInfomation> e) where IInfomation : IChannelInfomation, new();

    /// <summary>
    ///     通道已断开
    /// </summary>
    public delegate void DELEGATE_CHANNEL_DISCONNECTED(object sender, ChannelDisconnectedEventArgs e);

    /// <summary>
    ///     通道有新消息
    /// </summary>
    public delegate void DELEGATE_CHANNEL_NEWMESSAGE<TInfomation, TMessage>(object sender, ChannelHasNewMessageEventArgs<TInfomation, TMessage> e) where TMessage : NetMessage;

    /// <summary>
    ///     连接数量变化
    /// </summary>
    public delegate void DELEGATE_CONNECTIONCOUNT_CHANAGE(object sender, ConnectionCountChanagedEventArgs e);

    /// <summary>
    ///     连接数量已满
    /// </summary>
    public delegate void DELEGATE_CONNECTIONCOUNT_FULL(object sender, ConnectionCountFullEventArgs e);

    /// <summary>
    ///     连接池为空
    /// </summary>
    public delegate void DELEGATE_CONNECTIONPOOL_EMPTY(object sender, ConnectPoolEmptyEventArgs e);

    /// <summary>
    ///     上下文键断开连接
    /// </summary>
    public delegate void DELEGATE_CONTEXT_DISCONNECTED<TContextKey, TKeyType>(object sender, ContextKeyDisconnectedEventArgs<TContextKey, TKeyType> e) where TContextKey : IContextKey<TKeyType>;

    /// <summary>
    ///     上下文键超时
    /// </summary>
    public delegate void DELEGATE_CONTEXT_TIMEOUT<TContextKey, TKeyType>(object sender, ContextKeyTimeoutEventArgs<TContextKey, TKeyType> e) where TContextKey : IContextKey<TKeyType>;

    /// <summary>
    ///     功能服务器心跳超时
    /// </summary>
    public delegate void DELEGATE_FS_TIMEOUT<I>(object Sender, FsHreatTimeoutEventArgs<I> e);

    /// <summary>
    ///     获取上下文键数据
    /// </summary>
    public delegate void DELEGATE_GETCONTEXTKEYDATA(object sender, GetContextKeyDataEventArgs e);

    /// <summary>
    ///     获取上下文接收到的消息
    /// </summary>
    public delegate void DELEGATE_GETCONTEXTRECEVIEMESSAGE<TListenerInfo>(object sender, GetContextRecevieMessageEventArgs<TListenerInfo> e) where TListenerInfo : IPortListenerInfomation;

    /// <summary>
    ///     获取接收到的消息
    /// </summary>
    public delegate void DELEGATE_GETRECEVIEMESSAGE<TKey>(object sender, GetRecevieMessageEventArgs<TKey> e);

    /// <summary>
    ///     端口监听器新连接
    /// </summary>
    public delegate void DELEGATE_IOCP_PORTLISTENER_CONNECTED<TListenerInfo>(object sender, IocpPortListenerConnectedEventArgs<TListenerInfo> e) where TListenerInfo : IPortListenerInfomation;

    /// <summary>
    ///     端口监听器断开
    /// </summary>
    public delegate void DELEGATE_IOCP_PORTLISTENER_DISCONNECTED<TListener>(object sender, IocpPortListenerDisconnectedEventArgs<TListener> e);

    /// <summary>
    ///     消息已提交
    /// </summary>
    public delegate void DELEGATE_MESSAGE_COMMITED(object sender, NetMessageCommitedEventArgs e);

    /// <summary>
    ///     消息已移除
    /// </summary>
    public delegate void DELEGATE_NETMESSAGE_REMOVED(object sender, NetMessageRemovedEventArgs e);

    /// <summary>
    ///     观察者已通知
    /// </summary>
    public delegate void DELEGATE_OBSERVER_NOTIFYED(object sender, ObserverNotifyedEventArgs e);

    /// <summary>
    ///     队列数据被播报
    /// </summary>
    public delegate void DELEGATE_QUEUE_DISCLARE(object sender, QueueDataDisclareEventArgs e);

    /// <summary>
    ///     队列为空
    /// </summary>
    public delegate void DELEGATE_QUEUE_EMPTY(object sender, QueueEmptyEventArgs e);

    /// <summary>
    ///     重试连接超时
    /// </summary>
    public delegate void DELEGATE_RETRYTIMEOUT<I>(object sender, ServerRetryTimeoutEventArgs<I> e);

    /// <summary>
    ///     服务器断开
    /// </summary>
    public delegate void DELEGATE_SERVER_DISCONNECTED(object sender, ServerDisconnectedEventArgs e);

    /// <summary>
    ///     会话过期
    /// </summary>
    public delegate void DELEGATE_SESSION_EXPIRE<I>(object sender, SessionExpiredEventArgs<I> e);

    /// <summary>
    ///     任务检测器开始工作
    /// </summary>
    public delegate void DELEGATE_TASKCHECKER_BEGINWORK(object sender, TaskCheckerBeginWorkEventArgs e);

    /// <summary>
    ///     任务检测器结束工作
    /// </summary>
    public delegate void DELEGATE_TASKCHECKER_ENDWORK(object sender, TaskCheckerEndWorkEventArgs e);

    /// <summary>
    ///     任务失败
    /// </summary>
    public delegate void DELEGATE_TASKFAIL(object sender, TaskFailEventArgs e);

    /// <summary>
    ///     Udp监听器已开启
    /// </summary>
    public delegate void DELEGATE_UDPLISTENER_STARTED(object sender, UdpListenerStartedEventArgs e);

    /// <summary>
    ///     Udp用户连接
    /// </summary>
    public delegate void DELEGATE_UDP_USERCONNECTED(object sender, UdpUserConnectedEventArgs e);

    /// <summary>
    ///     用户连接
    /// </summary>
    public delegate void DELEGATE_USERCONNECTED(object sender, UserConnectEventArgs e);

    /// <summary>
    ///     用户断开
    /// </summary>
    public delegate void DELEGATE_USERDISCONNECTED<I>(object sender, UserDisconnectedEventArgs<I> e);

    /// <summary>
    ///     用户心跳超时
    /// </summary>
    public delegate void DELEGATE_USERHREAT_TIMEOUT<I>(object sender, UserHreatTimeoutEventArgs<I> e);

    /// <summary>
    ///     Tcp异步监听器断开
    /// </summary>
    public delegate void DelegateTcpAsynListenerDisconnected<TListenerInfo>(object sender, TcpAsynListenerDisconnectedEventArgs<TListenerInfo> e) where TListenerInfo : IPortListenerInfomation;

    /// <summary>
    ///     Tcp异步监听器新连接
    /// </summary>
    public delegate void DelegateTcpAsynListenerNewConnected<TListenerInfo>(object sender, TcpAsynListenerNewConnected<TListenerInfo> e) where TListenerInfo : IPortListenerInfomation;

    /// <summary>
    ///     更新进度
    /// </summary>
    public delegate void DelegateUpdateProcessing(object sender, UpdateProcessingEventArgs e);
}
