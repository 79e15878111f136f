/*
 * Loads a configuration object once, on first access to Instance, from the running program's
 * configuration file. The subclass's CustomerSectionAttribute names an element under the document
 * root, and each public instance field with a CustomerFieldAttribute takes its value from the
 * child element of that name. Enums are parsed by member name, strings and primitives are
 * converted from the trimmed text, and other types are deserialized from the element with
 * XmlSerializer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using PeldaRo.Attribute;

namespace PeldaRo.Configurations
{
    /// <summary>
    ///     自定义配置节：从当前程序的配置文件中读取 T 的字段，缺少的文件、节或元素保留字段默认值
    /// </summary>
    public abstract class CustomerSection<T> where T : CustomerSection<T>, new()
    {
        /// <summary>
        /// In its default mode, Lazy runs Load only once even when several threads reach Instance
        /// first. An exception from Load is cached and rethrown on each later access.
        /// </summary>
        private static readonly Lazy<T> _instance = new Lazy<T>(Load);

        /// <summary>
        ///     配置实例
        /// </summary>
        public static T Instance
        {
            get { return _instance.Value; }
        }

        private static T Load()
        {
            T result = new T();
            CustomerSectionAttribute section = (CustomerSectionAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(CustomerSectionAttribute));
            string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (section == null || file == null || !File.Exists(file))
                return result;
            XmlDocument document = new XmlDocument();
            document.Load(file);
            XmlElement root = document.DocumentElement == null ? null : document.DocumentElement[section.Name];
            if (root == null)
                return result;
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                CustomerFieldAttribute attribute = (CustomerFieldAttribute)System.Attribute.GetCustomAttribute(field, typeof(CustomerFieldAttribute));
                XmlElement element = attribute == null ? null : root[attribute.Name];
                if (element == null)
                    continue;
                Type type = field.FieldType;
                // Enum.Parse here is case-sensitive, so the text must match a member name exactly.
                // Primitive text uses the invariant culture, so "1.5" reads as 1.5 on any machine
                // locale.
                if (type.IsEnum)
                    field.SetValue(result, Enum.Parse(type, element.InnerText.Trim()));
                else if (type == typeof(string) || type.IsPrimitive)
                    field.SetValue(result, Convert.ChangeType(element.InnerText.Trim(), type, CultureInfo.InvariantCulture));
                else
                    using (XmlNodeReader reader = new XmlNodeReader(element))
                        field.SetValue(result, new XmlSerializer(type, new XmlRootAttribute(attribute.Name)).Deserialize(reader));
            }
            return result;
        }
    }
}
