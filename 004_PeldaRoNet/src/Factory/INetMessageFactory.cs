using PeldaRo.Factory;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Factory
{
    //消息工厂接口
    public interface INetMessageFactory<TProduct> : IFactory<TProduct> where TProduct : NetMessage
    {
        //新建测试消息
        TProduct CreateTestMessage();
        //新建在id上的测试消息
        TXProduct CreateTestMessage<TXProduct>(int id) where TXProduct : NetMessage;
    }
}
