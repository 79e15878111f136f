using PeldaRo.Messages.Attributes;

namespace PeldaRo.ServiceModel.Messages
{
    /// <summary>
    /// Calls one operation of a service.
    /// </summary>
    public class RequestServiceMessage : ServiceMessage
    {
        /// <summary>
        /// Makes a request.
        /// </summary>
        public RequestServiceMessage()
        {
            Kind = 1;
        }

        /// <summary>
        /// Gets or sets the operation: its name and its parameter type names, as Hello(System.Int32,System.String).
        /// </summary>
        [IntellectProperty(2)]
        public string Operation { get; set; }

        /// <summary>
        /// Gets or sets the arguments, as IntellectObjectEngine.GetBytes(Type[], object[]) writes them.
        /// </summary>
        [IntellectProperty(3)]
        public byte[] Arguments { get; set; }
    }
}
