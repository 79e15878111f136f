using System;
using System.Collections.Generic;

namespace PeldaRo.Plugin
{
    /// <summary>
    ///     插件管理接口
    /// </summary>
    public interface IPluginManagement<T>
    {
        /// <summary>
        ///     从默认目录加载指定接口的插件
        /// </summary>
        void Load(Type pluginType);

        /// <summary>
        ///     从指定目录加载指定接口的插件
        /// </summary>
        void Load(string path, Type pluginType);

        /// <summary>
        ///     从文件加入插件
        /// </summary>
        bool Add(string path);

        /// <summary>
        ///     加入插件
        /// </summary>
        bool Add(T pluginType);

        /// <summary>
        ///     卸载插件
        /// </summary>
        bool Remove(int id);

        /// <summary>
        ///     清空所有插件
        /// </summary>
        void Clear();

        /// <summary>
        ///     根据插件类别获取插件列表，没有时为null
        /// </summary>
        List<T> GetPluginList(string catalogName);

        /// <summary>
        ///     插件个数
        /// </summary>
        int Count { get; }

        /// <summary>
        ///     循环插件
        /// </summary>
        IEnumerable<T> GetEnumerable();
    }
}
