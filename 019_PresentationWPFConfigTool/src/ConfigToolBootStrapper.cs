/*
 * Starts the WPF configuration tool on Prism with MEF and turns the server's list of applications
 * into extra modules. The aggregate catalog pulls in the assemblies whose exports make up the
 * shell and its built-in modules, and the main window comes from the container and is shown as the
 * shell. Container setup constructs the "last selected" event objects, runs the command mappers
 * and installs a service locator over the MEF container, and only then starts two server requests.
 * One adds the active plugin DLLs to the module catalog and initializes them on the UI thread. The
 * other publishes the first server endpoint and its first site. Load failures are logged and shown
 * to the user in message boxes.
 */
using Ascom.Unite.Presentation.SystemSetup;
 using Ascom.Unite.Services;
using Ascom.Unite.UtilityLibrary;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using Prism.Events;
using Prism.Mef;
using Prism.Modularity;
using Prism.Regions;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Generic;
using System.Configuration;
using Ascom.Unite.Services;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration
;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift;
using Ascom.Unite.Presentation.Views;
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Silverlight;
using System.ComponentModel.Composition.Hosting;
using Ascom.Unite.Presentation.Common;
using EventIds = Ascom.Unite.Services.EventIds;

namespace Presentation.WPF.ConfigTool
{
    public class ConfigToolBootStrapper : MefBootstrapper
    {
        /// <summary>
        /// The named types serve only to locate their assemblies. Each AssemblyCatalog then exposes
        /// every MEF export in that assembly, which lets parts in one assembly import parts defined
        /// in another.
        /// </summary>
        protected override void ConfigureAggregateCatalog()
        {
            // Add the view modules, so that the dependencies between the modules are fulfilled
            // This assembly (View module for the ConfigTool)
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ConfigToolBootStrapper).Assembly));

            // System setup
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(SystemSetupModule).Assembly));

            // Users
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.Presentation.Users.UsersModule).Assembly));

            // Header
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.Presentation.Header.HeaderModule).Assembly));

            // Navigation
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.Presentation.Navigation.NavigationModule).Assembly));

            // Critical Alarm
            // Workshift
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.CriticalAlarm.Presentation.WorkShift.WorkShiftModule).Assembly));
            // Configuration
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.CriticalAlarm.Presentation.Configuration.CriticalAlarmConfigurationModule).Assembly));

            //Events
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(LastServerEndpointSelectedEvent).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(LastOrganizationSelectedEvent).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(LastUnitSetupEvent).Assembly));

            //License Management
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.Presentation.LicenseManagement.LicenseManagementModule).Assembly));

            // Shells of the work shift widgets (PatientAssignmentShell, ManageStaffShell) and the staff views they navigate to
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views.PatientAssignmentShell).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Views.ManageStaffView).Assembly));
        }

        /// <summary>
        /// Resolving the window from the MEF container satisfies its imports. Prism keeps the
        /// result as Shell and attaches the region manager to it before InitializeShell runs.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            return this.Container.GetExportedValue<MainWindow>();
        }

        protected override void InitializeShell()
        {
            base.InitializeShell();

            // Shell is typed as DependencyObject, so it has to be cast back here. MainWindow is
            // set before Show because dialogs, such as those in MainShellUserControl, use
            // Application.Current.MainWindow as their owner.
            Application.Current.MainWindow = (MainWindow)this.Shell;
            Application.Current.MainWindow.Show();
        }

        protected override IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            var regionBehaviors = base.ConfigureDefaultRegionBehaviors();

            // AddIfMissing registers the behavior type under this key only when the key is absent.
            // Every region Prism creates afterwards gets an instance of it attached.
            regionBehaviors.AddIfMissing("AutoPopulateExportedViewsBehavior", typeof(AutoPopulateExportedViewsBehavior));

            return regionBehaviors;
        }

        protected override void ConfigureContainer()
        {
            // The base call has to come first, because the exported values below are resolved from
            // the container it sets up.
            base.ConfigureContainer();
            
            // Get the LastServerEndpointSelectedEvent so that it is constructed and will be able to subscribe to the publishing
            this.Container.GetExportedValue<LastServerEndpointSelectedEvent>();
            this.Container.GetExportedValue<LastSiteSelectedEvent>();
            this.Container.GetExportedValue<Ascom.Unite.Presentation.SystemSetup.CompositeEvents.LastModuleSelectedEvent>();
            this.Container.GetExportedValue<LastOrganizationSelectedEvent>();
            this.Container.GetExportedValue<LastUnitSetupEvent>();
            this.Container.GetExportedValue<LastUserSelectedEvent>();
            this.Container.GetExportedValue<LastMessagingGroupSelectedEvent>();
            this.Container.GetExportedValue<LastWorkShiftSelectedEvent>();
            this.Container.GetExportedValue<LastAssignmentAreaSelectedEvent>();
            this.Container.GetExportedValue<LastCompetenceTitleSelectedEvent>();
            this.Container.GetExportedValue<Ascom.Unite.Presentation.LastActiveDirectorySelectedEvent>();
            // The three mapper initializers run here, before either of the facade requests started
            // at the end of this method.
            Ascom.Unite.Presentation.SystemSetup.NewModels.MapperInitializer.CommandMapperInitializer.Initialize();
            Ascom.Unite.Presentation.Models.MapperInitializer.CommandMapperInitializer.Initialize();
            Ascom.Unite.Presentation.Facades.NewModels.MapperInitializer.CommandMapperInitializer.Initialize();

            //conversion of a Prism IServiceLocator into a Microsoft.Practices.ServiceLocation.IServiceLocator
            var serviceLocator = new MefServiceLocatorAdapter(this.Container);
            // The provider has to be set before TryFetchDefaultEndpointAndSite, which reads
            // ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(() => serviceLocator);

            // Both calls start server requests and return at once. Their continuations run
            // independently, so the endpoint and site may be published before or after the dynamic
            // modules initialize.
            TryLoadDynamicApplications();
            TryFetchDefaultEndpointAndSite();

        }

        private void TryLoadDynamicApplications()
        {
            // With the in-process service, no applications are fetched and no plugin modules are
            // added.
            if (ApplicationPropertiesSingleton.Instance.UseInProcessService)
            {
                return;
            }
            // Plugins are looked for first next to the running assembly and then under the common
            // application data folder.
            var pluginpath = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).DirectoryName;
            var devpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Ascom\Ascom Unite Admin\Plugins4");

            var host = ConfigurationManager.AppSettings["ServerUrl"];
            // int.Parse throws when ServerPort is missing or not numeric. This happens before any
            // request is made, so the exception leaves ConfigureContainer.
            int port = int.Parse(ConfigurationManager.AppSettings["ServerPort"]);
            TryAddSecurityExceptionForInternetExplorer(host);

            var facade = SystemSetupFacade.Instance;
            facade.GetApplications(new Ascom.Unite.Presentation.Facades.Models.ServerEndpointModel() { Host = host, Port = port })
                .ContinueWith(
                    task =>
                    {
                        if (task.Status != TaskStatus.RanToCompletion)
                        {
                            // Exception is null only for a canceled task, so a
                            // TaskCanceledException is built in its place. GetBaseException
                            // unwraps the AggregateException down to its innermost cause.
                            var error = task.Exception != null ? task.Exception.GetBaseException() : new TaskCanceledException(task);
                            LoggerSupport.Write(System.Diagnostics.TraceEventType.Critical, EventIds.None, "TryLoadDynamicApplications", error);
                            ShowDynamicModuleLoadException(error);
                            return;
                        }

                        //Get the catalog with modulenames, modulypese and module path
                        var dynamicModules = new ModuleCatalog(
                            task.Result
                                .Where(item => item.IsActive && !string.IsNullOrEmpty(item.XapName) && item.XapName.EndsWith(".dll"))
                                .Select(
                                    application => new ModuleInfo()
                                    {
                                        // If the file is in the deployed plugins folder, use that one. Otherwise use it from the development folder.
                                        Ref = File.Exists(Path.Combine(pluginpath, application.XapName)) ?
                                              Uri.UnescapeDataString(new Uri(Path.Combine(pluginpath, application.XapName), UriKind.RelativeOrAbsolute).AbsoluteUri) :
                                              Uri.UnescapeDataString(new Uri(Path.Combine(devpath, application.XapName), UriKind.RelativeOrAbsolute).AbsoluteUri),
                                        ModuleName = application.ModuleName, ModuleType = application.ModuleType, InitializationMode = InitializationMode.WhenAvailable, State = ModuleState.NotStarted
                                    })
                                .ToList());

                        //check if all dynamic modules is found, if not add to missing error list
                        List<string> missingModules = new List<string>();
                        foreach (var mod in dynamicModules.Modules)
                        {
                            // The Ref was stored unescaped, so new Uri escapes its spaces again.
                            // For example, "C:/Program Files/Foo.dll" becomes
                            // "C:/Program%20Files/Foo.dll", and UnescapeDataString turns it back
                            // before the file check. The devpath fallback is chosen without
                            // testing that the file exists, so this check is what catches a file
                            // missing from both folders.
                            if (!File.Exists(Uri.UnescapeDataString(new Uri(mod.Ref).AbsolutePath)))
                            {
                                LoggerSupport.Write(System.Diagnostics.TraceEventType.Critical, EventIds.None, "TryLoadDynamicApplications", "Cannot find module " + mod.Ref);
                                missingModules.Add(mod.ModuleName);
                            }
                            else
                            {
                                // Only modules whose files exist reach the bootstrapper's catalog.
                                // Missing ones are reported by name but don't stop the others from
                                // loading.
                                this.ModuleCatalog.AddModule(mod);
                            }
                        }
                        if (missingModules.Any())
                        {
                            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                            {
                                var nl = Environment.NewLine;
                                var tabNl = Environment.NewLine + "\t";
                                // If modules A and B are missing, the text is the heading, two new
                                // lines, a tab and A, then a new line, a tab and B.
                                MessageBox.Show("The following dynamic module(s) could not be found" + nl + tabNl + string.Join(tabNl, missingModules), "Startup error");
                            });
                        }
                        
                        //load module
                        try
                        {
                            // This runs Prism's module loading over the catalog, which now also
                            // holds the dynamic modules added above.
                            this.InitializeModules();
                        }
                        catch (ModuleTypeLoadingException mtle)
                        {
                            LoggerSupport.Write(System.Diagnostics.TraceEventType.Critical, EventIds.None, "TryLoadDynamicApplicationsMTLE", mtle);
                            bool messageDisplayed = false;
                            // A ReflectionTypeLoadException carries one loader exception per type
                            // that failed to load. These are more specific than the outer message,
                            // so each one is logged and all of them are listed to the user.
                            var rtle = mtle.InnerException as System.Reflection.ReflectionTypeLoadException;
                            if (rtle != null)
                            {
                                foreach (var ex in rtle.LoaderExceptions)
                                {
                                    LoggerSupport.Write(System.Diagnostics.TraceEventType.Critical, EventIds.None, "TryLoadDynamicApplicationsRTLE", ex);
                                }
                                var rtleMessages = rtle.LoaderExceptions.Select(a => a.Message);
                                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
                                {
                                    var nl = Environment.NewLine;
                                    MessageBox.Show("There was an error loading the dynamic module " + mtle.ModuleName + nl + nl + string.Join(nl, rtleMessages), "Startup error");
                                });
                                messageDisplayed = true;
                            }

                            // messageDisplayed is true exactly when the reflection branch ran, so
                            // the generic message covers any other inner cause.
                            if (!messageDisplayed)
                            {
                                ShowDynamicModuleLoadException(mtle, mtle.ModuleName);
                            }
                        }
                        catch (Exception e)
                        {
                            LoggerSupport.Write(System.Diagnostics.TraceEventType.Critical, EventIds.None, "TryLoadDynamicApplicationsException", e);
                            ShowDynamicModuleLoadException(e);
                        }

                    }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// With the default empty moduleName, the text reads "one of the dynamice modules" instead
        /// of a module name.
        /// </summary>
        private static void ShowDynamicModuleLoadException(Exception e, string moduleName = "")
        {
            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                var nl = Environment.NewLine;
                MessageBox.Show("There was an error loading " + (string.IsNullOrEmpty(moduleName) ? "one of the dynamice modules" : moduleName) + nl + nl + e.Message, "Startup error");
            });
        }

        private static void TryAddSecurityExceptionForInternetExplorer(string host)
        {
            try
            {
                // Opening with write access allows subkeys to be created. When the key doesn't
                // exist, nothing is written.
                var zoneMappings = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\EscDomains", true);
                if (zoneMappings != null)
                {
                    // Each subkey and its DWORD value is created only when absent, so existing
                    // entries are never overwritten on later starts.
                    if (zoneMappings.OpenSubKey(host) == null)
                    {
                        zoneMappings.CreateSubKey(host).SetValue("https", 2, RegistryValueKind.DWord);
                    }
                    if (zoneMappings.OpenSubKey("security_Ascom.Unite.Admin.Client.exe") == null)
                    {
                        zoneMappings.CreateSubKey("security_Ascom.Unite.Admin.Client.exe").SetValue("about", 2, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception)
            {
                //  Ignore
            }
        }

        /// <summary>
        /// Picks the first endpoint, asks it for its sites and picks the first site. The endpoint
        /// is published before the site, so subscribers to the site event can assume the endpoint
        /// event came first. A failed or empty result at either step publishes nothing and shows no
        /// error.
        /// </summary>
        private void TryFetchDefaultEndpointAndSite()
        {
            var eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // The cache facade gets the aggregator before the requests start, so it is in place by
            // the time the selection events are published.
            Ascom.Unite.Presentation.DataCache.CacheFacade.SetEventAggregator(eventAggregator);
            SystemSetupFacade.Instance.GetServerEndpoints().ContinueWith(
                task =>
                {
                    if (!task.IsFaulted && task.Result.Any())
                    {
                        SystemSetupFacade.Instance.GetSites(task.Result.First()).ContinueWith(
                        task2 =>
                        {
                            if (!task2.IsFaulted && task2.Result.Any())
                            {
                                // The results convert anew on each read, so the endpoint and the
                                // site are read once. The site belongs to the endpoint it was
                                // fetched from, which the modules hand on to the facades.
                                var endpoint = task.Result.First();
                                var site = task2.Result.First();
                                site.ServerEndpoint = endpoint;
                                eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Publish(endpoint);
                                eventAggregator.GetEvent<SiteSelectedEvent>().Publish(site);
                            }
                        }
                    );
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            
        }
    }
}
