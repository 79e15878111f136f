/*
 * Orders integers from largest to smallest by swapping the operands, so Compare(5, 3) is negative.
 */
using System.Collections.Generic;

namespace PeldaRo.Basic.Comparer
{
    /// <summary>
    ///     整数降序排列器
    /// </summary>
    public class DescIntegerComparer : IComparer<int>
    {
        /// <summary>
        ///     比较，较大的数排在前面
        /// </summary>
        public int Compare(int x, int y)
        {
            return y.CompareTo(x);
        }
    }
}
