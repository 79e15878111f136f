using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using PeldaRo.Dynamic.Structs;

namespace PeldaRo.Dynamic.Components
{
    /// <summary>
    ///     Hosts the parts of the parts folder, one sub-folder per part, each in its own AppDomain with
    ///     shadow-copied files, so that a part's DLLs can be replaced and reloaded while the service runs.
    /// </summary>
    public class DynamicDomainService
    {
        /// <summary>
        ///     The parts folder: the "PartsFolder" setting of the program's .config, or "Parts", beside the program.
        /// </summary>
        private readonly string _partsFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            ConfigurationManager.AppSettings["PartsFolder"] ?? "Parts");

        /// <summary>
        ///     The domain of each running part, by part name.
        /// </summary>
        private readonly Dictionary<string, AppDomain> _domains = new Dictionary<string, AppDomain>();

        /// <summary>
        ///     The service's names.
        /// </summary>
        private readonly ServiceDescriptionInfo _info;

        /// <summary>
        ///     Initializes a service named by its class.
        /// </summary>
        public DynamicDomainService()
        {
            _info = new ServiceDescriptionInfo { Name = GetType().Name, ServiceName = GetType().Name };
        }

        /// <summary>
        ///     Initializes a service.
        /// </summary>
        public DynamicDomainService(ServiceDescriptionInfo info)
        {
            _info = info;
        }

        /// <summary>
        ///     Loads and starts every part of the parts folder that is not running yet.
        /// </summary>
        public void Start()
        {
            if (!Directory.Exists(_partsFolder))
            {
                Console.WriteLine("{0}: no parts folder {1}", _info.Name, _partsFolder);
                return;
            }
            foreach (string folder in Directory.GetDirectories(_partsFolder))
            {
                string name = Path.GetFileName(folder);
                if (!_domains.ContainsKey(name))
                {
                    Load(name);
                    Console.WriteLine("{0}: part {1} started", _info.Name, name);
                }
            }
        }

        /// <summary>
        ///     Stops a part, unloads its domain, and loads and starts it again from its folder.
        /// </summary>
        public void Update(string name)
        {
            if (!_domains.ContainsKey(name))
            {
                Console.WriteLine("{0}: no part {1} is running, nothing updated", _info.Name, name);
                return;
            }
            _domains[name].DoCallBack(StopParts);
            AppDomain.Unload(_domains[name]);
            _domains.Remove(name);
            if (!Directory.Exists(Path.Combine(_partsFolder, name)))
            {
                Console.WriteLine("{0}: part {1} stopped", _info.Name, name);
                return;
            }
            Load(name);
            Console.WriteLine("{0}: part {1} reloaded", _info.Name, name);
        }

        /// <summary>
        ///     Reloads every running part, stops those whose folder is gone and starts those added since.
        /// </summary>
        public void Update()
        {
            foreach (string name in new List<string>(_domains.Keys))
            {
                Update(name);
            }
            Start();
        }

        /// <summary>
        ///     Creates the domain of a part, which starts its parts as it is created.
        /// </summary>
        private void Load(string name)
        {
            string folder = Path.Combine(_partsFolder, name);
            AppDomainSetup setup = new AppDomainSetup
                                       {
                                           ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                                           PrivateBinPath = folder,
                                           ShadowCopyFiles = "true",
                                           ShadowCopyDirectories = folder,
                                           AppDomainInitializer = StartParts,
                                           AppDomainInitializerArguments = new[] { folder }
                                       };
            _domains[name] = AppDomain.CreateDomain(name, null, setup);
        }

        /// <summary>
        ///     Runs in a part's domain: creates and starts every part class of the DLLs in the folder args[0].
        /// </summary>
        private static void StartParts(string[] args)
        {
            List<DynamicPart> parts = new List<DynamicPart>();
            foreach (string file in Directory.GetFiles(args[0], "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes())
                {
                    if (type.IsSubclassOf(typeof(DynamicPart)) && !type.IsAbstract)
                    {
                        parts.Add((DynamicPart)Activator.CreateInstance(type));
                    }
                }
            }
            AppDomain.CurrentDomain.SetData("parts", parts);
            parts.ForEach(part => part.Start());
        }

        /// <summary>
        ///     Runs in a part's domain: stops the parts that <see cref="StartParts"/> started.
        /// </summary>
        private static void StopParts()
        {
            ((List<DynamicPart>)AppDomain.CurrentDomain.GetData("parts")).ForEach(part => part.Stop());
        }
    }
}
