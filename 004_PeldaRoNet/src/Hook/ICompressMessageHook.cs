using PeldaRo.Net.Message;
using PeldaRo.Plugin;
using PeldaRo.Basic;

namespace PeldaRo.Net.Hook
{
    /// <summary>
    ///     压缩消息钩子接口
    /// </summary>
    public interface ICompressMessageHook : IMessageHook
    {
        /// <summary>
        ///     压缩
        /// </summary>
        NetMessage Compress(NetMessage message);
        /// <summary>
        ///     解压
        /// </summary>
        NetMessage Decompress(NetMessage message);
    }
}
