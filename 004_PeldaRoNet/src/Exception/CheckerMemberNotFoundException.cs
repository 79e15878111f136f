namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 检查器成员未找到
    /// </summary>
    public class CheckerMemberNotFoundException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CheckerMemberNotFoundException()
            : base("检查器的成员不能为null !")
        {
        }
    }
}
