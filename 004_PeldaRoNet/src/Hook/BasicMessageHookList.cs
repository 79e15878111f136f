/*
 * Holds message hooks in a sorted collection keyed by each hook's Key and ordered by the given
 * comparer, or DescIntegerComparer by default. DispatcherMessgae runs a message through the hooks
 * in that order, feeding each hook the previous hook's output. Hooks enter through Add, directly
 * or from one assembly file, or through Load, which scans a folder's dll files for types
 * implementing a given interface.
 */
using System;
using System.Collections.Generic;
using PeldaRo.Plugin;
using PeldaRo.Net.Message;
using PeldaRo.Basic.Collection;
using PeldaRo.Basic.Comparer;
using System.IO;
using System.Reflection;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Helper;
using PeldaRo.IO.Helper;

namespace PeldaRo.Net.Hook
{
    public class BasicMessageHookList : IMessageHookList<IMessageHook>
    {
        private XSortedDirectory<Int32, IMessageHook> hooks;
        private string _pluginDirectory = "";
        private List<string> _pluginsInfo;
        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public BasicMessageHookList()
        {
            hooks = new XSortedDirectory<int, IMessageHook>(new DescIntegerComparer());
        }

        /// <summary>
        /// 以排列器为参数创建新的列表
        /// </summary>
        /// <param name="comparer"></param>
        public BasicMessageHookList(IComparer<int> comparer)
        {
            if (comparer == null)
                throw new ComparerHasNullException();

            hooks = new XSortedDirectory<int, IMessageHook>(comparer);
        }
        #endregion

        /// <summary>
        /// 将消息分发给入口钩子
        /// </summary>
        /// <param name="message">要处理的消息</param>
        /// <returns></returns>
        public NetMessage DispatcherMessgae(NetMessage message)
        {
            //首先验证参数
            if (message == null)
                throw new NetMessageHasNullException();

            //循环处理该钩子
            NetMessage result = null;
            // Only the first hook sees the original message; every later hook gets the previous
            // result, even when that result is null.
            bool isFirst = true;
            foreach (var item in hooks)
            {
                //判断是不是第一次
                if (isFirst)
                {
                    result = item.Value.HookArriveMessage(message);
                    isFirst = false;
                }
                else
                {
                    result = item.Value.HookArriveMessage(result);
                }
            }

            // With no hooks, or when the last hook returns null, the caller gets back the original
            // message unchanged.
            return result == null ? message : result;
        }

        #region Load ...
        public void Load(Type pluginType)
        {
            Load(NetHelper.MessageHookFolder, pluginType);
        }
        public void Load(string path, Type pluginType)
        {
            _pluginDirectory = path;
            // A null path is an error, while an empty path means no folder is set and Load returns
            // without loading anything.
            if (_pluginDirectory == null)
            {
                throw new PluginPathNotFoundException();
            }
            if (_pluginDirectory == "")
            {
                return;
            }
            if (!Directory.Exists(_pluginDirectory))
            {
                throw new PluginPathNotFoundException();
            }
            _pluginsInfo = DirectoryHelper.GetFiles(_pluginDirectory, "dll");
            if (_pluginsInfo == null)
            {
                return;
            }
            foreach (string item in _pluginsInfo)
            {
                Assembly asm = Assembly.LoadFile(item);
                try
                {
                    // The empty catch below makes a failure while enumerating this assembly's
                    // types skip the rest of the file and move on to the next one.
                    foreach (Type type in asm.GetTypes())
                    {
                        // The interface is matched by its full type name, ignoring case, so a type
                        // in the plugin assembly matches by name alone.
                        if (type.GetInterface(pluginType.ToString(), true) != null)
                        {
                            // The matching type must have a public parameterless constructor and
                            // implement IPlugin, or the cast fails; such a type is logged and
                            // skipped, and the other types are still loaded.
                            try
                            {
                                IPlugin plugin = (IPlugin) Activator.CreateInstance(type);
                                // If the created object is not an IMessageHook, the as cast yields
                                // null and Add throws on its Key, which the catch below logs like
                                // any other failure; a duplicate Key is refused silently.
                                Add(plugin as IMessageHook);
                            }
                            catch (System.Exception e)
                            {
                                System.Diagnostics.Debug.WriteLine("加载消息钩子出现错误 ： " + type + " " + e.Message);
                            }
                        }
                    }

                }
                catch { }
            }
        }
        #endregion

        #region Add ...
        /// <summary>
        /// 插件添加
        /// </summary>
        /// <param name="path">插件的路径</param>
        /// <returns></returns>
        public bool Add(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path + " 文件没有被找到 !");
            }
            Assembly asm = Assembly.LoadFile(path);
            try
            {
                foreach (Type type in asm.GetTypes())
                {
                    // Unlike Load, this matches one fixed interface name and stops at the first
                    // matching type, so a file holding several hooks adds only one.
                    if (type.GetInterface("PeldaRo.Net.Hook.IMessageHook", true) != null)
                    {
                        IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
                        Add(plugin as IMessageHook);
                        // True is returned even when Add refused the hook because its Key was
                        // already present.
                        return true;
                    }
                }
                // False covers both a file with no hook type and, through the catch, any failure
                // while reading types or creating the instance.
                return false;
            }
            catch { return false; }
        }
        /// <summary>
        /// 增加新类型
        /// </summary>
        /// <param name="pluginType"></param>
        /// <returns></returns>
        public bool Add(IMessageHook pluginType)
        {
            //判断是否已存在
            if (hooks[pluginType.Key] == null)
            {
                // A key counts as free when the indexer yields null for it; a second hook with the
                // same Key is refused and false is returned.
                hooks.Add(pluginType.Key, pluginType);
                return true;
            }
            return false;
        }
        #endregion

        #region Remove ...
        /// <summary>
        /// 移除一个类型
        /// </summary>
        /// <param name="name">要移除的类型名</param>
        /// <returns></returns>
        public bool Remove(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 移除一个类型
        /// </summary>
        /// <param name="id">要移除的类型id</param>
        /// <returns></returns>
        public bool Remove(Int32 id)
        {
            // An id with no hook counts as already removed, so this returns true; otherwise the
            // collection's own Remove result is passed back.
            return hooks[id] == null || hooks.Remove(id);
        }
        #endregion

        #region Clear
        /// <summary>
        /// 清除所有插件
        /// </summary>
        public void Clear()
        {
            hooks.Clear();
        }
        #endregion

        #region GetPluginList ...
        /// <summary>
        /// 获取类型
        /// </summary>
        /// <returns></returns>
        public List<IMessageHook> GetPluginList(string catalogName)
        {
            // The list is created only on the first match, so a catalog with no hooks gives null
            // rather than an empty list.
            List<IMessageHook> list = null;
            foreach (var item in hooks)
            {
                if (item.Value.PluginInfo.CatalogName == catalogName)
                {
                    if (list == null)
                    {
                        list = new List<IMessageHook>();
                    }
                    list.Add(item.Value);
                }
            }
            return list;
        }
        #endregion

        #region Count
        /// <summary>
        /// 消息钩子个数
        /// </summary>
        public Int32 Count
        {
            get { return hooks.Count; }
        }
        #endregion

        #region GetEnumerable
        /// <summary>
        /// 获取当前消息钩子链可枚举的结果集
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IMessageHook> GetEnumerable()
        {
            // Deferred: the hooks are read when the caller enumerates, in the collection's current
            // order.
            foreach (KeyValuePair<int, IMessageHook> item in hooks)
            {
                yield return item.Value;
            }
        }
        #endregion
    }
}
