using PeldaRo.Messages.Attributes;
using PeldaRo.Messages.Contracts;

namespace ServerTest.Contract
{
    /// <summary>
    /// Carries a text between caller and service.
    /// </summary>
    public class PublicType : IntellectObject
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [IntellectProperty(0)]
        public string Info { get; set; }
    }
}
