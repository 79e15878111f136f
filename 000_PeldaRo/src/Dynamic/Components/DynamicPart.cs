using System;

namespace PeldaRo.Dynamic.Components
{
    /// <summary>
    ///     Base of the parts that <see cref="DynamicDomainService"/> hosts: every non-abstract subclass found in a
    ///     part's DLLs is created in that part's own AppDomain, started when loaded and stopped before unloading.
    /// </summary>
    public abstract class DynamicPart : MarshalByRefObject
    {
        /// <summary>
        ///     Starts the part.
        /// </summary>
        public abstract void Start();

        /// <summary>
        ///     Stops the part.
        /// </summary>
        public abstract void Stop();
    }
}
