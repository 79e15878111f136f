using PeldaRo.Messages.Contracts;

namespace ServerTest.Contract
{
    /// <summary>
    /// The argument of TestSpeed; it carries no values.
    /// </summary>
    public class InObject : IntellectObject
    {
    }
}
