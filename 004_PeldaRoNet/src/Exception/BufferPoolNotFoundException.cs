namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 缓冲池未找到
    /// </summary>
    public class BufferPoolNotFoundException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BufferPoolNotFoundException()
            : base("缓冲池不能为null !")
        {
        }
    }
}
