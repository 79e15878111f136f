/*
 * Compiles a small plugin assembly at run time and checks that the dealer factory and the hook
 * list load it from a folder. Each one keeps only the types of the interface it is asked for.
 * Dealers are then looked up by protocol and by catalog, and the assertions pin down the order in
 * which hooks run. A second test covers the overload that takes no folder and the error raised for
 * a missing folder.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.CSharp;
using PeldaRo.Net.Deal;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Hook;
using PeldaRo.Net.Message;
using PeldaRo.Plugin;
using Xunit;

namespace PeldaRo.Tests.Transmission
{
    public class PluginTests
    {
        /// <summary>
        /// Every plugin type derives from Part, whose Protocol is its Key. Only HookArriveMessage
        /// changes the message: it appends the key's digits to the UTF-8 body, so the body records
        /// which hooks ran and in what order.
        /// </summary>
        private const string Source = @"
using System.Collections; using System.Text; using PeldaRo.Net.Deal; using PeldaRo.Net.Hook; using PeldaRo.Net.Message; using PeldaRo.Plugin;
public class Part : IPlugin
{
    public Part(int key, string catalog) { Key = key; PluginInfo = new PluginInfo { CatalogName = catalog }; }
    public int Key { get; set; }
    public PluginInfo PluginInfo { get; private set; }
    public int Protocol { get { return Key; } }
    public ArrayList Services { get; set; }
    public bool CanCallNextHook { get; set; }
    public NetMessage DealMessage(NetMessage m) { return m; }
    public NetMessage HookBeforeSendMessage(NetMessage m) { return m; }
    public NetMessage HookArriveMessage(NetMessage m) { m.Body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(m.Body) + Key); return m; }
}
public class Dealer5 : Part, IDealer { public Dealer5() : base(5, ""a"") { } }
public class Dealer6 : Part, IDealer { public Dealer6() : base(6, ""b"") { } }
public class Hook1 : Part, IMessageHook { public Hook1() : base(1, ""h"") { } }
public class Hook2 : Part, IMessageHook { public Hook2() : base(2, ""h"") { } }
public class Hook3 : Part, IMessageHook { public Hook3() : base(3, ""h"") { } }";

        private static string BuildPluginFolder()
        {
            // Each call gets a fresh GUID-named temp folder, so test runs never load each other's
            // assemblies.
            string folder = Path.Combine(Path.GetTempPath(), "peldaro-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var parameters = new CompilerParameters(new[] { "System.dll", typeof(IPlugin).Assembly.Location, typeof(IDealer).Assembly.Location },
                Path.Combine(folder, "Plugins.dll"));
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, Source);
            // Fails with the compiler's error list, so a broken Source shows why it failed.
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
            return folder;
        }

        [Fact]
        public void PluginsLoadFromAFolderAndServeByProtocolCatalogAndKeyOrder()
        {
            string folder = BuildPluginFolder();
            var dealers = new BasicDealerFactory();
            dealers.Load(folder, typeof(IDealer));
            var hooks = new BasicMessageHookList();
            hooks.Load(folder, typeof(IMessageHook));

            // Only Dealer5 and Dealer6 match IDealer, so the hooks in the same assembly are
            // skipped, and protocol 7 matches no dealer.
            Assert.Equal(2, dealers.Count);
            Assert.Equal(6, dealers.CreateDealer(6).Protocol);
            Assert.Null(dealers.CreateDealer(7));
            Assert.Equal(5, Assert.Single(dealers.GetPluginList("a")).Protocol);
            Assert.Null(dealers.GetPluginList("h"));
            Assert.Equal(3, hooks.GetPluginList("h").Count);

            var message = hooks.DispatcherMessgae(new NetMessage());
            // The body reads 321, so the three hooks ran from the highest key to the lowest, each
            // one seeing the previous hook's output.
            Assert.Equal("321", Encoding.UTF8.GetString(message.Body));
        }

        [Fact]
        public void LoadTakesTheConfiguredFolderAndRefusesAMissingOne()
        {
            var dealers = new BasicDealerFactory();
            var hooks = new BasicMessageHookList();
            dealers.Load(typeof(IDealer));
            hooks.Load(typeof(IMessageHook));
            Assert.Equal(0, dealers.Count + hooks.Count);

            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Assert.Throws<PluginPathNotFoundException>(() => dealers.Load(missing, typeof(IDealer)));
            Assert.Throws<PluginPathNotFoundException>(() => hooks.Load(missing, typeof(IMessageHook)));
        }
    }
}
