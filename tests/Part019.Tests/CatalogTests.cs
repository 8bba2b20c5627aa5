using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.EventArguments;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Microsoft.Practices.ServiceLocation;
using Presentation.WPF.ConfigTool;
using Prism.Events;
using Prism.Mef;
using Prism.Modularity;
using Xunit;

// StartTests and these tests replace the shared SystemSetupFacade.Instance.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The admin app's catalog and start-up, composed with the real assemblies. Mono has no WPF, so
/// the views themselves cannot load; the parts they import can.
/// </summary>
public class CatalogTests
{
    [Fact]
    public void EachModuleOfTheCatalogIsExportedOnce()
    {
        // ConfigureAggregateCatalog also names view types, which Mono cannot load, so the catalogs
        // are built here from the assemblies of the other types it names, one catalog per type.
        var named = new[]
        {
            typeof(ConfigToolBootStrapper), typeof(Ascom.Unite.Presentation.SystemSetup.SystemSetupModule), typeof(Ascom.Unite.Presentation.Users.UsersModule),
            typeof(Ascom.Unite.Presentation.Header.HeaderModule), typeof(Ascom.Unite.Presentation.Navigation.NavigationModule),
            typeof(Ascom.Unite.CriticalAlarm.Presentation.WorkShift.WorkShiftModule), typeof(Ascom.Unite.CriticalAlarm.Presentation.Configuration.CriticalAlarmConfigurationModule),
            typeof(LastServerEndpointSelectedEvent), typeof(Ascom.Unite.CriticalAlarm.Presentation.Events.LastOrganizationSelectedEvent),
            typeof(Ascom.Unite.Presentation.Common.CompositeEvents.LastUnitSetupEvent), typeof(Ascom.Unite.Presentation.LicenseManagement.LicenseManagementModule)
        };
        var container = new CompositionContainer(new AggregateCatalog(named.Select(type => LoadableParts(type.Assembly))));
        container.ComposeExportedValue<IEventAggregator>(new EventAggregator());

        // An assembly cataloged twice exports everything twice, and a single [Import] then rejects
        // its view (Header and HelpShell import their view models so). Their view models hold WPF
        // fields that MEF cannot read under Mono; the modules of the same assemblies show it.
        var modules = container.GetExports<IModule, IDictionary<string, object>>().Select(module => (string)module.Metadata["ModuleName"]).OrderBy(name => name);
        Assert.Equal(
            new[] { "CriticalAlarmConfigurationModule", "HeaderModule", "LicenseManagementModule", "NavigationModule", "SystemSetupModule", "UsersModule", "WorkShiftModule" },
            modules);
    }

    [Fact]
    public void SystemSetupModuleRegistersTheHeaderOfItsShell()
    {
        var eventAggregator = new EventAggregator();
        var headers = new List<KeyValuePair<string, string>>();
        eventAggregator.GetEvent<RegisterApplicationHeaderEvent>().Subscribe(headers.Add);

        new Ascom.Unite.Presentation.SystemSetup.SystemSetupModule(new ApplicationRegistration(eventAggregator)).Initialize();

        // HeaderViewModel shows the setup screens' sub-headers only under this title.
        Assert.Equal(new[] { new KeyValuePair<string, string>("SystemSetupShell", "SYSTEM CONFIGURATION") }, headers);
    }

    [Fact]
    public async Task TheFirstSiteIsPublishedWithTheEndpointItWasFetchedFrom()
    {
        var endpoint = new ServerEndpointModel { Id = 3, Host = "server", Port = 443 };
        var site = new SiteModel { Id = 5 };
        SystemSetupFacade.Instance = new FacadeProxy<ISystemSetupFacade>(call => call.MethodName == "GetServerEndpoints"
            ? Task.FromResult<IEnumerable<ServerEndpointModel>>(new[] { endpoint })
            : (object)Task.FromResult<IEnumerable<SiteModel>>(call.Args[0] == endpoint ? new[] { site } : new SiteModel[0])).Object;
        var eventAggregator = new EventAggregator();
        var locator = new CompositionContainer();
        locator.ComposeExportedValue<IEventAggregator>(eventAggregator);
        ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(locator));
        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        ServerEndpointModel publishedEndpoint = null;
        var published = new TaskCompletionSource<SiteModel>();
        eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Subscribe(selected => publishedEndpoint = selected);
        eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(published.SetResult);

        typeof(ConfigToolBootStrapper).GetMethod("TryFetchDefaultEndpointAndSite", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new ConfigToolBootStrapper(), null);

        Assert.Same(published.Task, await Task.WhenAny(published.Task, Task.Delay(TimeSpan.FromSeconds(30))));
        Assert.Same(site, await published.Task);
        Assert.Same(endpoint, site.ServerEndpoint);
        Assert.Same(endpoint, publishedEndpoint);
    }

    /// <summary>The types of an assembly that MEF can read without WPF, as a catalog.</summary>
    private static ComposablePartCatalog LoadableParts(Assembly assembly)
    {
        Type[] types;
        try
        {
            types = assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            types = e.Types.Where(type => type != null).ToArray();
        }

        return new TypeCatalog(types.Where(MefReads).ToList());
    }

    private static bool MefReads(Type type)
    {
        try
        {
            new TypeCatalog(type).Parts.SelectMany(part => part.ExportDefinitions.Concat<object>(part.ImportDefinitions)).ToList();
            return true;
        }
        catch (Exception)
        {
            // A member of the type names a WPF type.
            return false;
        }
    }
}
