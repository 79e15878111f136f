namespace PeldaRo.Basic
{
    /// <summary>
    ///     带关键字的元数据接口
    /// </summary>
    public interface IMetadata<TKey>
    {
        /// <summary>
        ///     获取或设置关键字
        /// </summary>
        TKey Key { get; set; }
    }
}
