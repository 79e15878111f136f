namespace PeldaRo.Net.Buffer
{
    /// <summary>
    ///     缓冲池接口: keeps the bytes of an unfinished frame between reads.
    /// </summary>
    public interface IBufferPool
    {
        /// <summary>
        ///     Adds data after the kept bytes and gives all kept bytes.
        /// </summary>
        byte[] Append(byte[] data);

        /// <summary>
        ///     Replaces the kept bytes with these.
        /// </summary>
        void Keep(byte[] data);
    }
}
