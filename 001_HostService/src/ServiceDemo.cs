/*
 * Derives from DynamicDomainService, adding only an empty parameterless constructor.
 */
using PeldaRo.Dynamic.Components;

namespace HostService
{
    public class ServiceDemo : DynamicDomainService
    {
        /// <summary>
        ///  构造函数。
        /// </summary>
        public ServiceDemo()
        {

        }
    }
}
