/*
 * Loads the server endpoints from the system setup facade, shows them through a collection view
 * sorted by IsPersisted, and lets the user add a new endpoint through a placeholder entry. The
 * constructor fetches endpoints on a background continuation and posts every collection change to
 * the UI thread through Dispatcher. It then links the localhost endpoints to the others and
 * queries environment and licensing data for each real endpoint. IsBusy stays true until that
 * chain ends. Adding an endpoint swaps the placeholder for a confirmed ServerEndpointUiModel and
 * then fetches its version and environment. Module and capability notifications recompute the
 * licensing text for every endpoint by walking sites, modules and capabilities.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Resources;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using Ascom.Unite.Presentation.Common.Converters;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Presentation.Extensions;
    using FacadeSystemSetupFacade = Ascom.Unite.Presentation.Facades.SystemSetupFacade;

    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq.Expressions;
    using Ascom.Unite.ApplicationProperties;
    using Ascom.Unite.Presentation;
    using global::Ascom.Unite.Presentation.SystemSetup.Resources;

    using Prism.Commands;
    using Prism.Mvvm;
    using System.Reflection;

    /// <summary>
    /// Contains the view model for servers part of the system setup.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ServersViewModel : BindableBase
    {
        /// <summary>
        /// The <see cref="ResourceManager"/> of the LocalizationResource class.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource",
            Assembly.GetExecutingAssembly());

        /// <summary>
        /// Contains the server endpoints.
        /// </summary>
        private readonly ObservableCollection<ServerEndpointUiModel> serverEndpointCollection =
            new ObservableCollection<ServerEndpointUiModel>();

        /// <summary>
        /// Is the selected server endpoint.
        /// </summary>
        private ServerEndpointUiModel selectedServerEndpoint;

        /// <summary>
        /// Placeholder entry in which the user types a new host and port; it is set to null once an
        /// add succeeds.
        /// </summary>
        private AddServerEndpointUiModel newServerEndpoint;

        /// <summary>
        /// Contains the <see cref="CollectionView"/> for the <see cref="ServerEndpointCollection"/>.
        /// </summary>
        private readonly CollectionViewSource serverEndpointVs = new CollectionViewSource();

        /// <summary>
        /// Backing field for IsBusy; written only through the private setter so that bindings are
        /// notified.
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// The constructor.
        /// </summary>
        [ImportingConstructor]
        public ServersViewModel()
        {
            // Set before loading starts; only the final continuation of the load chain clears it.
            this.IsBusy = true;
            this.serverEndpointVs.Source = this.serverEndpointCollection;
            // Items are ordered by descending IsPersisted, so entries with IsPersisted true come
            // before those where it is false.
            this.serverEndpointVs.SortDescriptions.Add(new SortDescription("IsPersisted", ListSortDirection.Descending));

            // The body runs on a pool thread. If the fetch faulted, task.Result throws and the
            // body stops, but the second continuation has no conditions, so it still runs and
            // IsBusy is cleared either way.
            FacadeSystemSetupFacade.Instance.GetServerEndpoints().ContinueWith(task =>
            {
                ServerEndpointUiModel[] endpoints = task.Result.Select(endpoint => ServerEndpointConverter.Convert(endpoint)).ToArray();
                // Deferred query over the endpoints array, not over the live collection. It
                // excludes placeholder entries and is re-evaluated each time it is enumerated.
                var realServers = endpoints.Where(server => !(server is AddServerEndpointUiModel));

                foreach (var endpoint in endpoints)
                {
                    // Each endpoint receives a delegate that reads the live collection, so host
                    // lists it asks for later reflect endpoints added afterwards.
                    endpoint.GetHostNames = this.GetHostNames;
                }

                // The bound ObservableCollection must change on the UI thread. BeginInvoke returns
                // at once, so the environment and licensing calls below can start before these
                // items are in the collection; they use the endpoints array instead.
                Dispatcher.BeginInvoke(() =>
                {
                    this.serverEndpointCollection.AddRange(endpoints);

                    // Each localhost endpoint receives every other non-placeholder entry. For
                    // example, with A (localhost), B and C, A.ConnectedServers gains B and C.
                    foreach (var localServer in realServers.Where(realServer => realServer.IsLocalhost))
                    {
                        localServer.ConnectedServers.AddRange(
                            this.serverEndpointCollection.Where(server => server != localServer && !(server is AddServerEndpointUiModel))
                                .ToList());
                    }

                    // When the server returns nothing, a placeholder is added so the first server
                    // can be entered, and its Host and Port changes refresh command availability.
                    if (!this.serverEndpointCollection.Any())
                    {
                        AddServerEndpointUiModel serverEndpointModel = new AddServerEndpointUiModel(this.GetHostNames);
                        this.serverEndpointCollection.Add(serverEndpointModel);
                        
                        this.NewServerEndpoint = serverEndpointModel;
                        this.NewServerEndpoint.PropertyChanged += this.NewServerEndpointOnPropertyChanged;
                    }
                });

                // Blocks this pool thread until every environment continuation ends. Those
                // continuations only post UI updates, and the licensing lookups started next are
                // not awaited, so IsBusy can clear before licensing text arrives.
                Task.WaitAll(this.GetEnvironments(realServers).ToArray());
                this.GetLicensingInfo(realServers);
            }).ContinueWith(
                completed => { Dispatcher.BeginInvoke(() => { this.IsBusy = false; }); },
                TaskContinuationOptions.None);

            // The command parameter is the placeholder being filled in; AddCommandCanExecute
            // decides whether the command is enabled.
            this.AddServerCommand = new DelegateCommand<AddServerEndpointUiModel>(
                serverToAdd =>
                {
                    // Repeats the validation check, because Execute can be called without
                    // CanExecute being consulted first.
                    if (serverToAdd.HasErrors)
                    {
                        return;
                    }

                    // Detaches the handler from the current placeholder, so its edits no longer
                    // re-evaluate the commands while the add runs.
                    this.NewServerEndpoint.PropertyChanged -= this.NewServerEndpointOnPropertyChanged;
                    this.IsBusy = true;

                    // Only Host and Port are sent; the model returned by the facade supplies the
                    // Id and Timestamp used below.
                    FacadeSystemSetupFacade.Instance.AddServerEndpoint(new ServerEndpointModel { Host = serverToAdd.Host, Port = serverToAdd.Port })
                        .ContinueWith(
                            task =>
                            {
                                // On failure nothing is added and the placeholder stays; the
                                // continuation chained below still runs and clears IsBusy.
                                if (task.IsFaulted)
                                {
                                    return;
                                }

                                // The new UI model starts from the placeholder's values and is
                                // then overwritten with the server's values on the UI thread.
                                var addedServerEndpoint = new ServerEndpointUiModel(this.GetHostNames, serverToAdd);

                                // UpdateServerEndpointInformation only posts to the dispatcher, so
                                // addingTask finishes almost at once. The version and environment
                                // lookups chained on it run independently, and Wait blocks only
                                // for addingTask, not for them.
                                Task addingTask = Task.Factory.StartNew(() => this.UpdateServerEndpointInformation(addedServerEndpoint, task));
                                addingTask.ContinueWith(gv => this.GetVersion(addedServerEndpoint));
                                addingTask.ContinueWith(ge => this.GetEnvironment(addedServerEndpoint));
                                addingTask.Wait();
                            },
                            TaskContinuationOptions.None).ContinueWith(
                        completed =>
                        {
                            // Runs on the UI thread after the add attempt. A fresh placeholder is
                            // created only if the collection ended up empty.
                            Dispatcher.BeginInvoke(
                                () =>
                                {
                                    if (!this.serverEndpointCollection.Any())
                                    {
                                        this.NewServerEndpoint = new AddServerEndpointUiModel(this.GetHostNames);
                                        this.NewServerEndpoint.PropertyChanged += this.NewServerEndpointOnPropertyChanged;

                                        this.serverEndpointCollection.Add(this.NewServerEndpoint);
                                    }

                                    this.IsBusy = false;
                                });
                        },
                        TaskContinuationOptions.None);
                },
                this.AddCommandCanExecute);

            // Makes the placeholder the current item of the view, ends its editing state, and asks
            // both commands to re-evaluate. Without a canExecute delegate, Prism treats this
            // command as always enabled.
            this.CancelEditCommand = new DelegateCommand<AddServerEndpointUiModel>(selectedServer =>
            {
                this.serverEndpointVs.View.MoveCurrentTo(selectedServer);
                selectedServer.IsEditing = false;
                this.AddServerCommand.RaiseCanExecuteChanged();
                this.CancelEditCommand.RaiseCanExecuteChanged();
            });

            // All four notification topics lead to the same handler, which recomputes licensing
            // text for every real endpoint.
            PublishSubscribeFacade.Instance.Subscribe("ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066", this.UpdateLicensingInformation, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E", this.UpdateLicensingInformation, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301", this.UpdateLicensingInformation, false);
            PublishSubscribeFacade.Instance.Subscribe("CapabilityUpdated DC18F967-DB23-4EFF-9FB6-12AA7EB5F8C2", this.UpdateLicensingInformation, false);
        }

        /// <summary>
        /// Gets the command for adding a new server.
        /// </summary>
        public DelegateCommand<AddServerEndpointUiModel> AddServerCommand { get; private set; }

        /// <summary>
        /// Gets the command for cancelling the edit of the selected server.
        /// </summary>
        public DelegateCommand<AddServerEndpointUiModel> CancelEditCommand { get; private set; }

        /// <summary>
        /// Gets a value indicating whether te system is busy or not.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            private set
            {
                this.isBusy = value;
                // Prism's OnPropertyChanged overload takes the property name from the lambda
                // expression.
                this.OnPropertyChanged(() => this.IsBusy);
            }
        }

        /// <summary>
        /// Gets the collection view of the server endpoints.
        /// </summary>
        public CollectionViewSource ServerEndpointVs
        {
            get
            {
                return this.serverEndpointVs;
            }
        }

        /// <summary>
        /// Gets or sets the selected server endpoint.
        /// </summary>
        public ServerEndpointUiModel SelectedServerEndpoint
        {
            get
            {
                return this.selectedServerEndpoint;
            }

            set
            {
                this.selectedServerEndpoint = value;
                this.OnPropertyChanged(() => this.SelectedServerEndpoint);
            }
        }

        /// <summary>
        /// Gets or sets the current placeholder entry; a change is raised only when the reference
        /// actually differs.
        /// </summary>
        public AddServerEndpointUiModel NewServerEndpoint
        {
            get
            {
                return this.newServerEndpoint;
            }

            set
            {
                if (this.newServerEndpoint != value)
                {
                    this.newServerEndpoint = value;
                    this.OnPropertyChanged(() => this.NewServerEndpoint);
                }
            }
        }

        /// <summary>
        /// Constant true, so any view bound to it always shows the disconnect button.
        /// </summary>
        public bool ShowDisconnectButton => true;

        /// <summary>
        /// Returns the hosts of every non-placeholder endpoint except the one with the given id.
        /// The query is deferred, so it reads the collection when enumerated. For example, with A
        /// (Id 1), B (Id 2) and a placeholder, GetHostNames(1) yields only B's host. The exact-type
        /// test means subclasses of AddServerEndpointUiModel are kept.
        /// </summary>
        protected IEnumerable<string> GetHostNames(int id)
        {
            return this.serverEndpointCollection.Where(ep => ep.GetType() != typeof(AddServerEndpointUiModel))
                .Where(ep => ep.Id != id)
                .Select(ep => ep.Host);
        }

        /// <summary>
        /// Invokes the action to update the server endpoint information.
        /// </summary>
        /// <param name="addedServerEndpoint">
        /// The added server endpoint.
        /// </param>
        /// <param name="task">
        /// The task.
        /// </param>
        private void UpdateServerEndpointInformation(ServerEndpointUiModel addedServerEndpoint, Task<ServerEndpointModel> task)
        {
            // All work is posted to the UI thread because it changes the bound collection and the
            // view's current item. task.Result is only read here, after the caller has already
            // returned when the add faulted.
            Dispatcher.BeginInvoke(() =>
            {
                // Removes the placeholder before adding the confirmed entry, so the list never
                // shows both for the same add.
                this.serverEndpointCollection.Remove(this.NewServerEndpoint);
                this.NewServerEndpoint = null;

                addedServerEndpoint.Confirmed = true;
                // The host returned by the server is trimmed, so " srv01 " is stored as "srv01".
                addedServerEndpoint.Host = task.Result.Host.Trim();
                addedServerEndpoint.Port = task.Result.Port;
                addedServerEndpoint.Id = task.Result.Id;

                addedServerEndpoint.Refresh(task.Result.Timestamp);

                this.serverEndpointCollection.Add(addedServerEndpoint);

                // Only the first localhost endpoint is linked here, whereas the constructor links
                // every localhost endpoint.
                ServerEndpointUiModel localServer = this.serverEndpointCollection.FirstOrDefault(server => server.IsLocalhost);
                if (localServer != null && !addedServerEndpoint.IsLocalhost)
                {
                    localServer.ConnectedServers.Add(addedServerEndpoint);
                }

                // Selects the new entry in the view, then recomputes licensing for every real
                // endpoint, not only the new one.
                this.serverEndpointVs.View.MoveCurrentTo(addedServerEndpoint);
                var realServers = this.serverEndpointCollection.Where(server => !(server is AddServerEndpointUiModel));
                this.GetLicensingInfo(realServers);
            });
        }

        /// <summary>
        /// Gets the version of the endpoint.
        /// </summary>
        /// <param name="endpoint">
        /// The endpoint.
        /// </param>
        private Task GetVersion(ServerEndpointUiModel endpoint)
        {
            // Keeps only assemblies whose names start with "Ascom", using a culture-sensitive
            // comparison, and drops the two prefixes matched ordinally. The remaining versions go
            // to VersionConverter with parameter 3. If the request faulted, task.Result throws and
            // SoftwareVersion is left as it was.
            return Facades.SystemSetupFacade.Instance.GetVersions(ServerEndpointConverter.Convert(endpoint)).ContinueWith(
                task =>
                    {
                    var versionModels = task.Result.Where(item => item.AssemblyName.StartsWith("Ascom"))
                        .Where(item => !item.AssemblyName.StartsWith("Ascom.Unite.FaultNotification", StringComparison.Ordinal))
                        .Where(item => !item.AssemblyName.StartsWith("Ascom.Unite.LicenseUtilities", StringComparison.Ordinal));

                    var version = versionModels.Select(item => item.Version);
                    VersionConverter versionConverter = new VersionConverter();
                    Dispatcher.BeginInvoke(
                        () => { endpoint.SoftwareVersion = versionConverter.Convert(version, typeof(string), 3, CultureInfo.CurrentUICulture).ToString(); });
                });
        }

        /// <summary>
        /// Gets the environments of the server endpoints.
        /// </summary>
        /// <param name="endpoints">
        /// The endpoints.
        /// </param>
        private IEnumerable<Task> GetEnvironments(IEnumerable<ServerEndpointUiModel> endpoints)
        {
            // Lazy sequence: each enumeration starts new requests, so the constructor materializes
            // it exactly once with ToArray.
            return endpoints.Select(this.GetEnvironment);
        }

        /// <summary>
        /// Gets the environment of the endpoint.
        /// </summary>
        /// <param name="endpoint">
        /// The endpoint.
        /// </param>
        private Task GetEnvironment(ServerEndpointUiModel endpoint)
        {
            return Facades.SystemSetupFacade.Instance.GetEnvironment(ServerEndpointConverter.Convert(endpoint)).ContinueWith(
                task =>
                    {
                    Dispatcher.BeginInvoke(
                        () =>
                            {
                            // A canceled task has a null Exception, so FailedException is null in
                            // that case. A faulted task stores its AggregateException.
                            if (task.IsCanceled || task.IsFaulted)
                            {
                                endpoint.Failed = true;
                                endpoint.FailedException = task.Exception;
                                endpoint.Connected = false;
                                return;
                            }

                            // On success every earlier failure state is cleared, so the endpoint's
                            // state reflects only the latest query.
                            endpoint.Environment = task.Result;
                            endpoint.Connected = true;
                            endpoint.Failed = false;
                            endpoint.FailedException = null;
                        });
                });
        }

        /// <summary>
        /// Gets the licensing information of the endpoints.
        /// </summary>
        /// <param name="endpoints">
        /// The endpoints.
        /// </param>
        private void GetLicensingInfo(IEnumerable<ServerEndpointUiModel> endpoints)
        {
            // Starts one independent lookup chain per endpoint and does not wait for any of them.
            foreach (ServerEndpointUiModel endpoint in endpoints)
            {
                this.GetLicensingInfo(endpoint);
            }
        }

        /// <summary>
        /// Gets the licensing information of the endpoint.
        /// </summary>
        /// <param name="endpoint">
        /// The endpoint.
        /// </param>
        private void GetLicensingInfo(ServerEndpointUiModel endpoint)
        {
            // Chain: sites for the endpoint, then modules per site, then a capability per module;
            // the pairs are reduced to a string once every capability query ends. Each site writes
            // the same LicensingInformation property, so with several sites the value from the
            // site that finishes last remains.
            Facades.SystemSetupFacade.Instance.GetSites(ServerEndpointConverter.Convert(endpoint)).ContinueWith(
                task =>
                    {
                    if (task.IsFaulted)
                    {
                        return;
                    }

                    foreach (var site in task.Result)
                    {
                        Facades.SystemSetupFacade.Instance.GetModules(site).ContinueWith(
                            task2 =>
                                {
                                // One list per site. It is shared by that site's capability
                                // continuations, which is why writes to it are locked.
                                var moduleCapabiltyCollection = new List<Tuple<ModuleModel, CapabilityModel>>();
                                if (task2.IsFaulted)
                                {
                                    return;
                                }

                                List<Task> tasks = new List<Task>();

                                foreach (ModuleModel module in task2.Result)
                                {
                                    // Per-iteration copy captured by the continuation, so each
                                    // pair records its own module.
                                    ModuleModel localModule = module;
                                    tasks.Add(
                                        Facades.SystemSetupFacade.Instance.GetCapability(module).ContinueWith(
                                            getCapabilityTask =>
                                            {
                                                // Capability continuations can run at the same time
                                                // on different threads, and List is not thread-safe.
                                                // A faulted capability throws at Result, so its pair
                                                // is missing from the list.
                                                lock (moduleCapabiltyCollection)
                                                {
                                                    moduleCapabiltyCollection.Add(new Tuple<ModuleModel, CapabilityModel>(localModule, getCapabilityTask.Result));
                                                }
                                        }));
                                }

                                // A site with no modules clears the endpoint's licensing text
                                // instead of computing it.
                                if (!tasks.Any())
                                {
                                    Dispatcher.BeginInvoke(
                                        () =>
                                        {
                                        endpoint.LicensingInformation = null;
                                    });
                                    return;
                                }

                                #pragma warning disable DF0000
                                // Fires once every capability continuation has finished, whether
                                // or not it faulted, and only then reads the collected pairs.
                                System.Threading.Tasks.Task.Factory.ContinueWhenAll(
                                    tasks.ToArray(),
                                        completedTasks =>
                                        {
                                        Dispatcher.BeginInvoke(
                                            () =>
                                            {
                                            endpoint.LicensingInformation = this.GetUniteAMRequiredForLicensingString(
                                                moduleCapabiltyCollection);
                                        });
                                    });
                                    #pragma warning restore DF0000
                                });
                    }
                });
        }

        /// <summary>
        /// Updates the licensing information.
        /// </summary>
        private void UpdateLicensingInformation(NotificationData notificationData)
        {
            // The notification content is ignored; every non-placeholder endpoint is requeried.
            var realServers = this.serverEndpointCollection.Where(server => !(server is AddServerEndpointUiModel));
            this.GetLicensingInfo(realServers);
        }

        /// <summary>
        /// Gets the string that specifies if Unite Access Manager is required.
        /// </summary>
        /// <param name="moduleCapabiltyCollection">
        /// The module capabilty collection.
        /// </param>
        private string GetUniteAMRequiredForLicensingString(ICollection<Tuple<ModuleModel, CapabilityModel>> moduleCapabiltyCollection)
        {
            // Returns null only when the list is non-empty and every module has a LicensingRole
            // other than None, a state in this set, and a capability listing at least one
            // licensing entry. An empty list, or one module with LicensingRole None, returns the
            // message.
            var allowedModuleStates = new[] { ModuleStateKind.NotLoaded, ModuleStateKind.Started, ModuleStateKind.TransitingPausing };

            if (!(moduleCapabiltyCollection.Any() && moduleCapabiltyCollection.All(item => item.Item1.LicensingRole != LicensingRoleModel.None)
                                                  && moduleCapabiltyCollection.All(item => allowedModuleStates.Contains(item.Item1.State))
                                                  && moduleCapabiltyCollection.All(item => item.Item2.Api != null && item.Item2.Api.Licensing != null && item.Item2.Api.Licensing.Any())))
            {
                return this.resourceManager.GetStringSafe("SystemConfiguration_UniteAMRequiredForLicensing");
            }

            return null;
        }

        private void NewServerEndpointOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The lambdas are never executed; they exist only so that PropertySupport can compare
            // their member names with the raised name.
            Expression<Func<string>> hostProperty = () => ((AddServerEndpointUiModel)sender).Host;
            Expression<Func<int>> portProperty = () => ((AddServerEndpointUiModel)sender).Port;

            if (PropertySupport.PropertyNamesAreEqual(propertyChangedEventArgs.PropertyName, hostProperty)
                || PropertySupport.PropertyNamesAreEqual(propertyChangedEventArgs.PropertyName, portProperty))
            {
                // The null-conditional calls tolerate a change raised before the commands are
                // assigned.
                this.AddServerCommand?.RaiseCanExecuteChanged();
                this.CancelEditCommand?.RaiseCanExecuteChanged();
            }
        }

        private bool AddCommandCanExecute(AddServerEndpointUiModel serverToAdd)
        {
            // A null parameter, an empty host, a port of zero or less, or validation errors
            // disable the command; for example, Port 0 yields false.
            return serverToAdd != null && !string.IsNullOrEmpty(serverToAdd.Host) && serverToAdd.Port > 0 && !serverToAdd.HasErrors;
        }
    }
}
