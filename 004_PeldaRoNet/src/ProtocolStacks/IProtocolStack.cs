using System;

namespace PeldaRo.Net.ProtocolStacks
{
    //二进制流转换者
    public interface IProtocolStack<T> : IDisposable
    {
        //初始化协议栈
        bool Initialize();

        //解析协议栈
        bool Parse(byte[] data);

        //从协议栈获取消息
        T Pop();

        //添加消息
        void Push(T message);

        //将消息转化成字节数组
        byte[] ConvertToBytes(T message);
    }
}
