namespace PeldaRo.Messages.Contracts
{
    /// <summary>
    /// Base of every message and contract object that IntellectObjectEngine writes and reads; a
    /// derived type needs a parameterless constructor.
    /// </summary>
    public abstract class IntellectObject
    {
    }
}
