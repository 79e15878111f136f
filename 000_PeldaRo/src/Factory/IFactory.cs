namespace PeldaRo.Factory
{
    /// <summary>
    ///     工厂接口
    /// </summary>
    public interface IFactory<T>
    {
    }
}
