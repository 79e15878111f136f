using System.Xml.Serialization;

namespace PeldaRo.Net.Listener
{
    //监听信息
    public interface IPortListenerInfomation
    {
        //监听器ID
        int ListenerID { get; set; }

        //实例ID
        int ItemID { get; set; }

        //端口服务者ID
        int ServiceID { get; set; }

        //附加对象
        object Tag { get; set; }
    }
}
