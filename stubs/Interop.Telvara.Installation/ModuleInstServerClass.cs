// Stand-in for the ModuleInstServer coclass of the Noah 3 host's installation COM server
// (Interop.Telvara.Installation): modules installed through it land in the in-memory Noah host
// (NoahHost.Modules and NoahHost.Manufacturers of the ModuleServer stand-in), with their full
// records in NoahInstallation.Modules. Like Noah's, the server is a COM object (ComServerObject).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Interop.Telvara.ModuleServer;

namespace Interop.Telvara.Installation
{
    public interface ModuleInstServer
    {
        ModuleCategories ModuleCategories { get; }
        void Initialize();
        void InstallModule(string manufacturerName, Module module);
        void UninstallModule(short manufacturerID, short localID);
    }

    public class ModuleInstServerClass : ComServerObject, ModuleInstServer
    {
        private const int NotInitialized = unchecked((int)0x8000FFFF);
        private const int NotInstalled = unchecked((int)0x80004005);

        private ModuleCategories _moduleCategories;

        static ModuleInstServerClass()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(aggregator => Marshal.GetIUnknownForObject(new object()));
        }

        /// <summary>
        /// Noah's module categories, 1-based; read after Initialize.
        /// </summary>
        public ModuleCategories ModuleCategories
        {
            get
            {
                EnsureInitialized();
                return _moduleCategories;
            }
        }

        public void Initialize()
        {
            _moduleCategories = new ModuleCategories(NoahInstallation.ModuleCategories.Select(name => new ModuleCategory(name)).ToList());
        }

        /// <summary>
        /// Installs the module, or replaces the one installed under the same manufacturer and local id.
        /// </summary>
        public void InstallModule(string manufacturerName, Module module)
        {
            EnsureInitialized();
            Remove(module.ManufacturerID, module.LocalID);
            NoahInstallation.Modules.Add(module);
            NoahHost.Modules.Add(new ModuleServer.Module(ModuleId(module.ManufacturerID, module.LocalID), module.Name));
            if (NoahHost.Manufacturers.All(manufacturer => manufacturer.Code != module.ManufacturerID))
            {
                NoahHost.Manufacturers.Add(new Manufacturer(module.ManufacturerID, manufacturerName));
            }
        }

        public void UninstallModule(short manufacturerID, short localID)
        {
            EnsureInitialized();
            if (!Remove(manufacturerID, localID))
            {
                throw new COMException("Module " + ModuleId(manufacturerID, localID) + " is not installed", NotInstalled);
            }
        }

        private static bool Remove(short manufacturerID, short localID)
        {
            int id = ModuleId(manufacturerID, localID);
            NoahHost.Modules.RemoveAll(module => module.ModuleID == id);
            return NoahInstallation.Modules.RemoveAll(module => module.ManufacturerID == manufacturerID && module.LocalID == localID) > 0;
        }

        private static int ModuleId(short manufacturerID, short localID)
        {
            return ((ushort)manufacturerID << 16) | (ushort)localID;
        }

        private void EnsureInitialized()
        {
            if (_moduleCategories == null)
            {
                throw new COMException("Initialize was not called", NotInitialized);
            }
        }
    }

    /// <summary>
    /// The Noah host's installation data: its module categories (tests set them; a run takes them
    /// from the NOAH_MODULE_CATEGORIES environment setting, ';'-separated) and the installed
    /// module records.
    /// </summary>
    public static class NoahInstallation
    {
        public static readonly List<string> ModuleCategories = (Environment.GetEnvironmentVariable("NOAH_MODULE_CATEGORIES") ?? string.Empty)
            .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        public static readonly List<Module> Modules = new List<Module>();
    }

    public class ModuleCategory
    {
        public ModuleCategory(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ModuleCategories
    {
        private readonly IList<ModuleCategory> _categories;

        internal ModuleCategories(IList<ModuleCategory> categories)
        {
            _categories = categories;
        }

        public int Count
        {
            get { return _categories.Count; }
        }

        public ModuleCategory this[int index]
        {
            get { return _categories[index - 1]; }
        }
    }
}
