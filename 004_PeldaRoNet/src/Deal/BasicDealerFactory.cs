/*
 * Keeps one dealer per protocol number in a sorted map and hands it out by protocol through
 * CreateDealer. Dealers arrive by one of two routes. One scans a folder for dll assemblies and
 * creates every type that implements a given interface; the folder comes from an argument or the
 * MessageDealerFolder app setting. The other loads one assembly file and takes its first IDealer
 * type. Both routes end in Add(IDealer), which refuses a protocol that already has a dealer. The
 * same map backs removal, clearing, counting, enumeration and lookup by the catalog name in each
 * dealer's plugin info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using PeldaRo.Basic.Collection;
using PeldaRo.Basic.Comparer;
using PeldaRo.IO.Helper;
using PeldaRo.Net.Exception;
using PeldaRo.Plugin;

namespace PeldaRo.Net.Deal
{
    /// <summary>
    ///     基础消息处理工厂
    /// </summary>
    public class BasicDealerFactory : IDealerFactory<IDealer>, IPluginManagement<IDealer>
    {
        /// <summary>
        ///     所有消息处理器
        /// </summary>
        private readonly XSortedDirectory<int, IDealer> _dealers;

        /// <summary>
        ///     所有插件路径
        /// </summary>
        private List<string> _pluginsInfo;

        /// <summary>
        ///     消息处理器文件路径
        /// </summary>
        private string _pluginDirectory = string.Empty;

        /// <summary>
        ///     初始化一个<see cref="BasicDealerFactory"/>.
        ///     默认使用 降序 方式排序
        /// </summary>
        public BasicDealerFactory()
        {
            _dealers = new XSortedDirectory<int, IDealer>(new DescIntegerComparer());
        }

        /// <summary>
        ///     初始化一个<see cref="BasicDealerFactory"/>.
        /// </summary>
        public BasicDealerFactory(IComparer<int> comparer)
        {
            // The supplied comparer takes the place of the descending default used by the
            // parameterless constructor.
            _dealers = new XSortedDirectory<int, IDealer>(comparer);
        }

        /// <summary>
        ///     根据协议寻找消息处理器
        /// </summary>
        /// <param name="protocol">协议号</param>
        /// <returns>消息处理器</returns>
        public IDealer CreateDealer(int protocol)
        {
            // Passes -1 as the service key, so both overloads return the same dealer for a
            // protocol.
            return CreateDealer(protocol, -1);
        }

        /// <summary>
        ///     根据协议寻找消息处理器
        /// </summary>
        /// <param name="protocol">协议</param>
        /// <param name="serviceKey">服务秘钥</param>
        /// <returns>消息处理器</returns>
        public IDealer CreateDealer(int protocol, int serviceKey)
        {
            // The result depends only on the protocol. For a protocol with no dealer it is
            // whatever the _dealers indexer yields, which Add and Remove compare with null.
            return _dealers[protocol];
        }

        /// <summary>
        ///     加载插件
        /// </summary>
        /// <param name="pluginType">插件类型</param>
        public void Load(Type pluginType)
        {
            // If the MessageDealerFolder key is absent, AppSettings gives null and the overload
            // below throws PluginPathNotFoundException. An empty value loads nothing.
            Load(ConfigurationSettings.AppSettings["MessageDealerFolder"], pluginType);
        }

        /// <summary>
        ///     加载新的插件
        /// </summary>
        /// <param name="path">插件路径</param>
        /// <param name="pluginType">插件类型</param>
        public void Load(string path, Type pluginType)
        {
            _pluginDirectory = path;
            if (_pluginDirectory == null)
            {
                throw new PluginPathNotFoundException();
            }
            // An empty path returns without scanning or throwing, unlike a null path or a missing
            // directory.
            if (_pluginDirectory == "")
            {
                return;
            }
            if (!Directory.Exists(_pluginDirectory))
            {
                throw new PluginPathNotFoundException();
            }
            // Collects the files DirectoryHelper finds for the "dll" filter; a null result ends
            // the call with nothing loaded.
            _pluginsInfo = DirectoryHelper.GetFiles(_pluginDirectory, "dll");
            if (_pluginsInfo == null)
            {
                return;
            }
            foreach (string plugin in _pluginsInfo)
            {
                // LoadFile sits outside the try, so an assembly that fails to load ends the whole
                // Load call. Later files stay unscanned, while dealers already added remain.
                Assembly assembly = Assembly.LoadFile(plugin);
                try
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        // Matches by the interface's full name with case ignored. For example,
                        // typeof(IDealer) matches any type that implements
                        // PeldaRo.Net.Deal.IDealer.
                        if (type.GetInterface(pluginType.ToString(), true) != null)
                        {
                            // Requires a public parameterless constructor; a type that implements
                            // the interface but not IPlugin fails the cast and is logged and
                            // skipped, while the other types are still loaded.
                            try
                            {
                                IPlugin plug = (IPlugin)Activator.CreateInstance(type);
                                Add(plug as IDealer);
                            }
                            catch (System.Exception e)
                            {
                                System.Diagnostics.Debug.WriteLine("加载消息处理器出现错误 ： " + type + " " + e.Message);
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        ///     新加入插件
        /// </summary>
        /// <param name="path">插件路径</param>
        /// <returns>是否加入成功</returns>
        public bool Add(string path)
        {
            // Unlike Load, which returns early on an empty path, a missing file here is reported
            // with an exception.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path + " 文件没有被找到 !");
            }
            Assembly assembly = Assembly.LoadFile(path);
            try
            {
                // Stops at the first type whose interfaces include IDealer, with the name compared
                // case-insensitively, so an assembly holding several dealers contributes only one.
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.GetInterface("PeldaRo.Net.Deal.IDealer", true) != null)
                    {
                        IPlugin plug = (IPlugin)Activator.CreateInstance(type);
                        Add(plug as IDealer);
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///     新加入插件
        /// </summary>
        /// <param name="pluginType">插件类型</param>
        /// <returns>是否加入成功</returns>
        public bool Add(IDealer pluginType)
        {
            // A protocol counts as free when the indexer returns null for it. For example, adding
            // a second dealer with Protocol 5 leaves the first in place and returns false.
            if (_dealers[pluginType.Protocol] == null)
            {
                _dealers.Add(pluginType.Protocol, pluginType);
                return true;
            }
            return false;
        }

        /// <summary>
        ///     卸载某插件
        /// </summary>
        /// <param name="id">插件Id</param>
        /// <returns>是否卸载成功</returns>
        public bool Remove(int id)
        {
            // Returns true when nothing is registered under id, so removing an absent protocol
            // counts as success; otherwise the result is whatever _dealers.Remove reports.
            return _dealers[id] == null || _dealers.Remove(id);
        }

        /// <summary>
        ///     清空所有插件
        /// </summary>
        public void Clear()
        {
            _dealers.Clear();
        }

        /// <summary>
        ///     根据插件类别获取插件列表
        /// </summary>
        /// <param name="catalogName">插件类别</param>
        /// <returns>插件列表</returns>
        public List<IDealer> GetPluginList(string catalogName)
        {
            // Stays null until a match is found, so a catalog name with no dealers yields null
            // rather than an empty list.
            List<IDealer> result = null;
            foreach (var pair in _dealers)
            {
                // Every stored dealer is cast to IPlugin here, so a dealer that is not also an
                // IPlugin makes this method throw.
                if (((IPlugin)pair.Value).PluginInfo.CatalogName == catalogName)
                {
                    if (result == null)
                    {
                        result = new List<IDealer>();
                    }
                    result.Add(pair.Value);
                }
            }
            return result;
        }

        /// <summary>
        ///     获取所有插件个数
        /// </summary>
        public int Count
        {
            get { return _dealers.Count; }
        }

        /// <summary>
        ///     循环插件
        /// </summary>
        /// <returns>插件</returns>
        public IEnumerable<IDealer> GetEnumerable()
        {
            // Runs lazily through yield, walking _dealers in its own order only as the caller
            // enumerates.
            foreach (var pair in _dealers)
            {
                yield return pair.Value;
            }
        }
    }
}
