namespace PeldaRo.Net.Spy
{
    /// <summary>
    ///     A manager of message spies.
    /// </summary>
    public interface IMessageSpyManager<T>
    {
    }
}
