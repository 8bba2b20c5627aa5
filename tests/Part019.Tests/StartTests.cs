/*
 * Runs the config tool bootstrapper's private TryLoadDynamicApplications by reflection against a
 * proxied ISystemSetupFacade, and checks which server applications become modules. The
 * Bootstrapper subclass puts in a plain ModuleCatalog and turns InitializeModules into a signal,
 * so the test can wait for the load that runs asynchronously to finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Presentation.WPF.ConfigTool;
using Prism.Modularity;
using Xunit;

public class StartTests
{
    [Fact]
    public void DynamicModulesAreTheActiveDllApplicationsOfTheServerList()
    {
        // Only the first application is both active and a .dll; the inactive one, the .xap and the
        // one with a null name must all be left out.
        IEnumerable<ApplicationModel> applications = new[]
        {
            new ApplicationModel { IsActive = true, XapName = "Part019.Tests.dll", ModuleName = "Plugin", ModuleType = "Plugin.Module, Part019.Tests" },
            new ApplicationModel { IsActive = false, XapName = "Part019.Tests.dll", ModuleName = "Inactive" },
            new ApplicationModel { IsActive = true, XapName = "Legacy.xap", ModuleName = "Silverlight" },
            new ApplicationModel { IsActive = true, XapName = null, ModuleName = "Web" },
        };
        ServerEndpointModel endpoint = null;
        // Any facade call other than GetApplications fails the test; the endpoint it is given is
        // captured.
        SystemSetupFacade.Instance = new FacadeProxy<ISystemSetupFacade>(call =>
        {
            Assert.Equal("GetApplications", call.MethodName);
            endpoint = (ServerEndpointModel)call.Args[0];
            return Task.FromResult(applications);
        }).Object;
        // A plain SynchronizationContext gives the load's continuations a context to run on.
        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        var bootstrapper = new Bootstrapper();

        typeof(ConfigToolBootStrapper).GetMethod("TryLoadDynamicApplications", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bootstrapper, null);

        // InitializeModules is the load's last step, so its signal means the catalog is complete.
        Assert.True(bootstrapper.ModulesInitialized.Wait(TimeSpan.FromSeconds(30)));
        var module = Assert.Single(bootstrapper.Catalog.Modules);
        Assert.Equal("Plugin", module.ModuleName);
        Assert.Equal(InitializationMode.WhenAvailable, module.InitializationMode);
        // The module's Ref is a file URI to the dll in the bootstrapper assembly's own folder.
        Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(ConfigToolBootStrapper).Assembly.Location), "Part019.Tests.dll"), new Uri(module.Ref).LocalPath);
        Assert.Equal("127.0.0.1:1", endpoint.Host + ":" + endpoint.Port);
    }

    private class Bootstrapper : ConfigToolBootStrapper
    {
        public Bootstrapper()
        {
            this.ModuleCatalog = new ModuleCatalog();
        }

        public ModuleCatalog Catalog => this.ModuleCatalog;

        public ManualResetEventSlim ModulesInitialized { get; } = new ManualResetEventSlim();

        /// <summary>
        /// Sets the signal instead of initializing the modules.
        /// </summary>
        protected override void InitializeModules() => this.ModulesInitialized.Set();
    }
}
