using PeldaRo.Basic;

namespace PeldaRo.Net.ConnectObject
{
    /// <summary>
    ///     连接对象公共信息接口
    /// </summary>
    public interface IConnectObject : IMetadata<string>
    {
        /// <summary>
        ///     获取或设置连接对象编号
        /// </summary>
        string ConnectID { get; set; }
        /// <summary>
        ///     获取或设置连接状态
        /// </summary>
        bool ConnectState { get; set; }
    }
}
