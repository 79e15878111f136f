namespace PeldaRo.Basic
{
    /// <summary>
    ///     以关键字管理成员的集合接口
    /// </summary>
    public interface ICollection<T, TKey>
    {
        /// <summary>
        ///     添加成员
        /// </summary>
        void Add(T member);

        /// <summary>
        ///     判断指定的成员是否存在
        /// </summary>
        bool Equals(T member);

        /// <summary>
        ///     判断指定关键字的成员是否存在
        /// </summary>
        bool Equals(TKey key);

        /// <summary>
        ///     通过关键字获取成员
        /// </summary>
        T GetMemberByKey(TKey key);

        /// <summary>
        ///     移除成员
        /// </summary>
        void Remove(T member);

        /// <summary>
        ///     移除指定关键字的成员
        /// </summary>
        void Remove(TKey key);
    }
}
