/*
 * Event arguments carrying one value of any type, fixed at construction and read through Value,
 * which has no setter.
 */
namespace PeldaRo.EventArgs
{
    /// <summary>
    ///     携带单个参数的轻量事件参数
    /// </summary>
    public class LightSingleArgEventArgs<T> : System.EventArgs
    {
        private readonly T _value;

        /// <summary>
        ///     constructor
        /// </summary>
        public LightSingleArgEventArgs(T value)
        {
            _value = value;
        }

        /// <summary>
        ///     参数
        /// </summary>
        public T Value
        {
            get { return _value; }
        }
    }
}
