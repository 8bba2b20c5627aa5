// Stand-in for Prism 6 (Prism.Modularity): module contracts and the module catalog as this code base calls them.
namespace Prism.Modularity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public interface IModule
    {
        void Initialize();
    }

    /// <summary>
    /// Loads the catalog's module files and initializes every module not initialized yet.
    /// </summary>
    public interface IModuleManager
    {
        void Run();
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand,
    }

    public enum ModuleState
    {
        NotStarted,
        ReadyForInitialization,
        Initialized,
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        /// <summary>Type name of the module class.</summary>
        public string ModuleType { get; set; }

        /// <summary>Location (file URI or path) of the assembly holding the module; empty when it is already loaded.</summary>
        public string Ref { get; set; }

        public InitializationMode InitializationMode { get; set; }

        public ModuleState State { get; set; }
    }

    public class ModuleCatalog
    {
        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();

        public ModuleCatalog()
        {
        }

        public ModuleCatalog(IEnumerable<ModuleInfo> modules)
        {
            this.modules.AddRange(modules);
        }

        public IEnumerable<ModuleInfo> Modules => this.modules.ToList();

        public ModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            this.modules.Add(moduleInfo);
            return this;
        }
    }

    /// <summary>
    /// Thrown when a module's assembly or type cannot be loaded.
    /// </summary>
    public class ModuleTypeLoadingException : Exception
    {
        public ModuleTypeLoadingException(string moduleName, string message, Exception innerException)
            : base(message, innerException)
        {
            this.ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }
}
