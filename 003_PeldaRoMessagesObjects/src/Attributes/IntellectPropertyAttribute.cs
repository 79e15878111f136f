using System;

namespace PeldaRo.Messages.Attributes
{
    /// <summary>
    /// Marks a property that the engine carries; properties go on the wire in id order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IntellectPropertyAttribute : System.Attribute
    {
        private readonly int _id;

        /// <summary>
        /// Marks a property with its id on the wire.
        /// </summary>
        /// <param name="id">The property's id.</param>
        public IntellectPropertyAttribute(int id)
        {
            _id = id;
        }

        /// <summary>
        /// Gets the property's id on the wire.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }
    }
}
