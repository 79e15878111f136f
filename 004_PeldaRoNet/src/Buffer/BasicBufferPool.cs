using System;

namespace PeldaRo.Net.Buffer
{
    /// <summary>
    ///     基础缓冲池
    /// </summary>
    public class BasicBufferPool : IBufferPool
    {
        private readonly object _lock = new object();

        private byte[] _data = new byte[0];

        /// <summary>
        ///     Adds data after the kept bytes and gives all kept bytes.
        /// </summary>
        public byte[] Append(byte[] data)
        {
            lock (_lock)
            {
                var all = new byte[_data.Length + data.Length];
                Array.Copy(_data, all, _data.Length);
                Array.Copy(data, 0, all, _data.Length, data.Length);
                return _data = all;
            }
        }

        /// <summary>
        ///     Replaces the kept bytes with these.
        /// </summary>
        public void Keep(byte[] data)
        {
            lock (_lock)
            {
                _data = data;
            }
        }
    }
}
