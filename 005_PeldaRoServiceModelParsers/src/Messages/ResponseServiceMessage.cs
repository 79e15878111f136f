using PeldaRo.Messages.Attributes;

namespace PeldaRo.ServiceModel.Messages
{
    /// <summary>
    /// The reply to a request that is not one-way.
    /// </summary>
    public class ResponseServiceMessage : ServiceMessage
    {
        /// <summary>
        /// Makes a reply.
        /// </summary>
        public ResponseServiceMessage()
        {
            Kind = 3;
        }

        /// <summary>
        /// Gets or sets the return value, as IntellectObjectEngine.GetBytes(Type[], object[]) writes it; null for void.
        /// </summary>
        [IntellectProperty(2)]
        public byte[] Result { get; set; }

        /// <summary>
        /// Gets or sets the error text when the call failed; otherwise null.
        /// </summary>
        [IntellectProperty(3)]
        public string Error { get; set; }
    }
}
