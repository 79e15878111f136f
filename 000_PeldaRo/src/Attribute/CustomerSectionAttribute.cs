/*
 * Put on a CustomerSection subclass to name the element under the configuration file's root that
 * holds its fields; without it, no values are loaded.
 */
using System;

namespace PeldaRo.Attribute
{
    /// <summary>
    ///     标明自定义配置节的名称
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomerSectionAttribute : System.Attribute
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public CustomerSectionAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        ///     配置节名称
        /// </summary>
        public string Name { get; private set; }
    }
}
