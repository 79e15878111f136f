namespace PeldaRo.Basic
{
    /// <summary>
    ///     可控制（开始/停止）的对象接口
    /// </summary>
    public interface IControlable
    {
        /// <summary>
        ///     开始
        /// </summary>
        void Start();

        /// <summary>
        ///     停止
        /// </summary>
        void Stop();
    }
}
