using System.Xml.Serialization;
using PeldaRo.Basic;

namespace PeldaRo.Net.Processor
{
    //处理器
    public interface IProcessor : IMetadata<int>
    {
        //启用处理器
        bool IsEnable { get; set; }

        //ID
        int ID { get; set; }
    }
}
