using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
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
        var facade = new FacadeProxy(new[]
        {
            new ApplicationModel { IsActive = true, XapName = "Part019.Tests.dll", ModuleName = "Plugin", ModuleType = "Plugin.Module, Part019.Tests" },
            new ApplicationModel { IsActive = false, XapName = "Part019.Tests.dll", ModuleName = "Inactive" },
            new ApplicationModel { IsActive = true, XapName = "Legacy.xap", ModuleName = "Silverlight" },
            new ApplicationModel { IsActive = true, XapName = null, ModuleName = "Web" },
        });
        SystemSetupFacade.Instance = facade.Object;
        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        var bootstrapper = new Bootstrapper();

        typeof(ConfigToolBootStrapper).GetMethod("TryLoadDynamicApplications", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bootstrapper, null);

        Assert.True(bootstrapper.ModulesInitialized.Wait(TimeSpan.FromSeconds(30)));
        var module = Assert.Single(bootstrapper.Catalog.Modules);
        Assert.Equal("Plugin", module.ModuleName);
        Assert.Equal(InitializationMode.WhenAvailable, module.InitializationMode);
        Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(ConfigToolBootStrapper).Assembly.Location), "Part019.Tests.dll"), new Uri(module.Ref).LocalPath);
        Assert.Equal("127.0.0.1:1", facade.Endpoint.Host + ":" + facade.Endpoint.Port);
    }

    private class Bootstrapper : ConfigToolBootStrapper
    {
        public Bootstrapper()
        {
            this.ModuleCatalog = new ModuleCatalog();
        }

        public ModuleCatalog Catalog => this.ModuleCatalog;

        public ManualResetEventSlim ModulesInitialized { get; } = new ManualResetEventSlim();

        protected override void InitializeModules() => this.ModulesInitialized.Set();
    }

    /// <summary>Answers GetApplications with the given list and keeps the endpoint asked for.</summary>
    private class FacadeProxy : RealProxy
    {
        private readonly IEnumerable<ApplicationModel> applications;

        public FacadeProxy(IEnumerable<ApplicationModel> applications) : base(typeof(ISystemSetupFacade)) => this.applications = applications;

        public ServerEndpointModel Endpoint { get; private set; }

        public ISystemSetupFacade Object => (ISystemSetupFacade)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Assert.Equal("GetApplications", call.MethodName);
            Endpoint = (ServerEndpointModel)call.Args[0];
            return new ReturnMessage(Task.FromResult(applications), null, 0, call.LogicalCallContext, call);
        }
    }
}
