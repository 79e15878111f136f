using System;

namespace PeldaRo.ServiceModel.Attributes
{
    /// <summary>
    /// Marks a contract method that callers may call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OperationAttribute : System.Attribute
    {
        /// <summary>
        /// Gets or sets whether the caller gets no reply.
        /// </summary>
        public bool IsOneWay { get; set; }
    }
}
