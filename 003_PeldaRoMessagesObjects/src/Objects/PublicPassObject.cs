/*
 * Holds one value paired with an IntellectPropertyAttribute and a reflected PropertyInfo, each set
 * and read without checks.
 */
using System;
using PeldaRo.Messages.Attributes;

namespace PeldaRo.Messages.Objects
{
    public class PublicPassObject : IDisposable
    {
        private object m_Value;
        private IntellectPropertyAttribute m_Attribute;
        private System.Reflection.PropertyInfo m_PropertyInfo;

        /// <summary>
        /// Reached only when Dispose was never called; it just calls Dispose.
        /// </summary>
        ~PublicPassObject()
        {
            Dispose();
        }

        /// <summary>
        /// Releases nothing; it only calls GC.SuppressFinalize, so after an explicit call the
        /// finalizer is skipped.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public IntellectPropertyAttribute Attribute
        {
            get { return m_Attribute; }
            set { m_Attribute = value; }
        }

        public System.Reflection.PropertyInfo PropertyInfo
        {
            get { return m_PropertyInfo; }
            set { m_PropertyInfo = value; }
        }
    }
}
