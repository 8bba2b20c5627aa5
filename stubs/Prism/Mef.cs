// Stand-in for Prism 6 MEF support (Prism.Mef): bootstrapper, module loading and the MEF service locator as this code base calls them.
namespace Prism.Mef.Modularity
{
    using System;
    using System.ComponentModel.Composition;
    using Prism.Modularity;

    /// <summary>
    /// Exports a class as an <see cref="IModule"/>; the metadata carries its name and type.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        /// <summary>
        /// The export metadata carries only ModuleName and ModuleType, whereas Prism's attribute
        /// also offers InitializationMode and DependsOnModuleNames.
        /// </summary>
        public ModuleExportAttribute(Type moduleType)
            : base(typeof(IModule))
        {
            this.ModuleType = moduleType;
            this.ModuleName = moduleType.Name;
        }

        public string ModuleName { get; }

        public Type ModuleType { get; }
    }
}

namespace Prism.Mef
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using System.Windows;
    using Microsoft.Practices.ServiceLocation;
    using Prism.Events;
    using Prism.Modularity;
    using Prism.Regions;

    /// <summary>
    /// Resolves services from a MEF container (by type, or by contract name when a key is given).
    /// </summary>
    public class MefServiceLocatorAdapter : IServiceLocator
    {
        private readonly CompositionContainer compositionContainer;

        public MefServiceLocatorAdapter(CompositionContainer compositionContainer)
        {
            this.compositionContainer = compositionContainer;
        }

        public object GetInstance(Type serviceType) => this.GetInstance(serviceType, null);

        public object GetInstance(Type serviceType, string key)
        {
            var exports = this.compositionContainer.GetExports(serviceType, null, key).ToList();
            if (exports.Count != 1)
            {
                throw new ActivationException(exports.Count + " exports found for " + (key ?? serviceType.FullName) + ", one expected.");
            }

            return exports[0].Value;
        }

        public TService GetInstance<TService>() => (TService)this.GetInstance(typeof(TService), null);

        public TService GetInstance<TService>(string key) => (TService)this.GetInstance(typeof(TService), key);
    }

    /// <summary>
    /// Starts a MEF-composed application: catalog, container with the framework services, region behaviors, shell,
    /// then the modules.
    /// </summary>
    public abstract class MefBootstrapper
    {
        protected AggregateCatalog AggregateCatalog { get; set; }

        protected CompositionContainer Container { get; set; }

        protected ModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            // The module catalog here is always a new empty one, whereas Prism obtains it from the
            // overridable CreateModuleCatalog and then calls ConfigureModuleCatalog.
            this.ModuleCatalog = new ModuleCatalog();
            this.AggregateCatalog = new AggregateCatalog();
            this.ConfigureAggregateCatalog();
            this.ConfigureContainer();
            var locator = this.Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
            this.ConfigureDefaultRegionBehaviors();
            this.Shell = this.CreateShell();
            if (this.Shell != null)
            {
                RegionManager.SetRegionManager(this.Shell, this.Container.GetExportedValue<IRegionManager>());
                RegionManager.UpdateRegions();
                this.InitializeShell();
            }

            this.InitializeModules();
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        /// <summary>
        /// Creates <see cref="Container"/> over <see cref="AggregateCatalog"/> and adds the framework services to it.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            this.Container = new CompositionContainer(this.AggregateCatalog);
            var locator = new MefServiceLocatorAdapter(this.Container);
            var behaviorFactory = new RegionBehaviorFactory(locator.GetInstance);
            var batch = new CompositionBatch();
            batch.AddExportedValue<IServiceLocator>(locator);
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<IRegionBehaviorFactory>(behaviorFactory);
            batch.AddExportedValue<IRegionManager>(new RegionManager(behaviorFactory));
            batch.AddExportedValue<IModuleManager>(new MefModuleManager(this.ModuleCatalog, this.AggregateCatalog, this.Container));
            this.Container.Compose(batch);
        }

        /// <summary>
        /// This only returns the factory and registers no region behaviors, whereas Prism registers
        /// its default region behaviors here.
        /// </summary>
        protected virtual IRegionBehaviorFactory ConfigureDefaultRegionBehaviors() => this.Container.GetExportedValue<IRegionBehaviorFactory>();

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules() => this.Container.GetExportedValue<IModuleManager>().Run();
    }

    /// <summary>
    /// Adds the assemblies named by the catalog's modules to the aggregate catalog, then initializes each exported
    /// module once.
    /// </summary>
    internal class MefModuleManager : IModuleManager
    {
        private readonly ModuleCatalog moduleCatalog;
        private readonly AggregateCatalog aggregateCatalog;
        private readonly CompositionContainer container;
        private readonly HashSet<string> initialized = new HashSet<string>();

        public MefModuleManager(ModuleCatalog moduleCatalog, AggregateCatalog aggregateCatalog, CompositionContainer container)
        {
            this.moduleCatalog = moduleCatalog;
            this.aggregateCatalog = aggregateCatalog;
            this.container = container;
        }

        public void Run()
        {
            var toLoad = this.moduleCatalog.Modules.Where(module => module.State == ModuleState.NotStarted
                && module.InitializationMode == InitializationMode.WhenAvailable && !string.IsNullOrEmpty(module.Ref));
            foreach (var module in toLoad)
            {
                try
                {
                    var uri = new Uri(module.Ref, UriKind.RelativeOrAbsolute);
                    var assemblyCatalog = new AssemblyCatalog(uri.IsAbsoluteUri && uri.IsFile ? uri.LocalPath : module.Ref);
                    assemblyCatalog.Parts.ToList();
                    if (!this.aggregateCatalog.Catalogs.OfType<AssemblyCatalog>().Any(catalog => catalog.Assembly.FullName == assemblyCatalog.Assembly.FullName))
                    {
                        this.aggregateCatalog.Catalogs.Add(assemblyCatalog);
                    }

                    module.State = ModuleState.ReadyForInitialization;
                }
                catch (Exception e)
                {
                    throw new ModuleTypeLoadingException(module.ModuleName, "Cannot load module " + module.ModuleName + " from " + module.Ref + ": " + e.Message, e);
                }
            }

            foreach (var export in this.container.GetExports<IModule, IDictionary<string, object>>())
            {
                var moduleName = (string)export.Metadata["ModuleName"];
                // Every exported module is initialized once, in export order, whereas Prism's
                // module manager also follows each module's dependencies and leaves on-demand
                // modules until they are loaded.
                if (this.initialized.Add(moduleName))
                {
                    export.Value.Initialize();
                    foreach (var module in this.moduleCatalog.Modules.Where(module => module.ModuleName == moduleName))
                    {
                        module.State = ModuleState.Initialized;
                    }
                }
            }
        }
    }
}
