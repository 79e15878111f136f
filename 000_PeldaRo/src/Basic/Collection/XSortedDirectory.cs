/*
 * Sorted dictionary whose indexer returns default(TValue) for a missing key instead of throwing;
 * setting a value still adds or replaces it through the base indexer.
 */
using System.Collections.Generic;

namespace PeldaRo.Basic.Collection
{
    /// <summary>
    ///     有序字典，按关键字读取不存在的成员时返回默认值而不抛出异常
    /// </summary>
    public class XSortedDirectory<TKey, TValue> : SortedDictionary<TKey, TValue>
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public XSortedDirectory()
        {
        }

        /// <summary>
        ///     以排列器为参数的构造函数
        /// </summary>
        public XSortedDirectory(IComparer<TKey> comparer) : base(comparer)
        {
        }

        /// <summary>
        ///     获取或设置指定关键字的值，关键字不存在时返回默认值
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                // The indexer hides rather than overrides, so code holding the object as a
                // SortedDictionary still throws on a missing key. For int values, a missing key
                // and a stored 0 both read 0.
                return TryGetValue(key, out value) ? value : default(TValue);
            }
            set { base[key] = value; }
        }
    }
}
