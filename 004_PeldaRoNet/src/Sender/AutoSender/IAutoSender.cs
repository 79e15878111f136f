using PeldaRo.Basic.Enum;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.QueueObject;

namespace PeldaRo.Net.Sender.AutoSender
{
    //嵌套发送者接口
    public interface IAutoSender<TMessageData> : ISender<string>
    {
        /// <summary>
        /// 端口
        /// </summary>
        int Port { get; set; }

        //发送消息
        void Send(TMessageData message);

        //清除数据
        void Clear();

        //清除数据
        void Clear(DataPriority dataPriority);

        //获取队列
        IQueueObject<TMessageData> GetInnerQueue(DataPriority dataPriority);

        //添加成员
        void Add(TMessageData member, DataPriority dataPriority);

        //获取或设置定位索引值
        int DisclaredIndex { get; set; }

        //数据被播报
        event DELEGATE_QUEUE_DISCLARE DataDisclare;

        //队列中为空
        event DELEGATE_QUEUE_EMPTY QueueEmpty;
    }
}
