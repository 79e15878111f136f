using PeldaRo.Net.Message;

namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    /// 网络消息提交完成后的事件参数
    /// </summary>
    public class NetMessageCommitedEventArgs : System.EventArgs
    {
        /// <summary>
        /// 提交的消息
        /// </summary>
        private NetMessage _commitedmessage;

        /// <summary>
        /// 初始化一个提交完成后的事件参数
        /// </summary>
        /// <param name="message">提交的消息</param>
        public NetMessageCommitedEventArgs(NetMessage message)
        {
            // The message is stored as given; null is not rejected, so CommitedMessage may be
            // null.
            _commitedmessage = message;
        }

        /// <summary>
        /// 获取提交的网络消息
        /// </summary>
        public NetMessage CommitedMessage
        {
            get { return _commitedmessage; }
        }
    }
}
