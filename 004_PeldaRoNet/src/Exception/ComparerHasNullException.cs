namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 排列器为null异常
    /// </summary>
    public class ComparerHasNullException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ComparerHasNullException()
            : base("排列器不能为null !")
        {
        }
    }
}
