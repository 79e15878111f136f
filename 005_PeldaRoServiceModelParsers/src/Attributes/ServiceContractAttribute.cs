using System;
using PeldaRo.Basic.Enum;

namespace PeldaRo.ServiceModel.Attributes
{
    /// <summary>
    /// Marks the interface whose [Operation] methods a ServiceHost serves.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class ServiceContractAttribute : System.Attribute
    {
        /// <summary>
        /// Gets or sets how calls of the service may run; MultipleConcurrency lets them run at the same time.
        /// </summary>
        public ServiceConcurrentTypes ServiceConcurrentType { get; set; }
    }
}
