/*
 * Marks a public instance field with the name of the child element that CustomerSection reads the
 * field's value from; fields without it are skipped.
 */
using System;

namespace PeldaRo.Attribute
{
    /// <summary>
    ///     标明自定义配置字段所在元素的名称
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CustomerFieldAttribute : System.Attribute
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public CustomerFieldAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        ///     元素名称
        /// </summary>
        public string Name { get; private set; }
    }
}
