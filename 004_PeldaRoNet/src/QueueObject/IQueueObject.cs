using System.Collections.Generic;
using PeldaRo.Basic.Enum;
using PeldaRo.Basic;

namespace PeldaRo.Net.QueueObject
{
    //队列对象接口
    public interface IQueueObject<T> : IMetadata<string>
    {
        //队列优先权
        DataPriority QueuePriority { get; set; }

        //成员
        Queue<T> Members { get; set; }

        //初始化
        void Initialize();
    }
}
