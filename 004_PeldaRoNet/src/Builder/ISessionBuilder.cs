namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     会话码建造器接口
    /// </summary>
    public interface ISessionBuilder
    {
        /// <summary>
        ///     Builds a session code from the parameters.
        /// </summary>
        string Build(object[] param);

        /// <summary>
        ///     Builds a session code.
        /// </summary>
        string Build();
    }
}
