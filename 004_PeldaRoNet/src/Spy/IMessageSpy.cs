namespace PeldaRo.Net.Spy
{
    /// <summary>
    ///     A message spy.
    /// </summary>
    public interface IMessageSpy
    {
    }
}
