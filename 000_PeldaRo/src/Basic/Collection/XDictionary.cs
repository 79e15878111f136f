using System.Collections.Generic;

namespace PeldaRo.Basic.Collection
{
    /// <summary>
    ///     字典
    /// </summary>
    public class XDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
