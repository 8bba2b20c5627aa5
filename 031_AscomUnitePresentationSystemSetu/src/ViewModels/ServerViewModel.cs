/*
 * Manages the server endpoints shown in system setup. A sorted view sits over one observable
 * collection. That collection holds confirmed endpoints and a blank AddServerEndpointUiModel
 * entry, which acts as the add form and is added when the list starts or becomes empty. Endpoints
 * arrive in three ways: through ServerEndpointSelectedEvent, from the last-selected payload at
 * construction, or from the add command via SystemSetupFacade. Each endpoint then gets a version
 * load and an environment load, whose results are written back through Dispatcher.BeginInvoke.
 * Disconnecting asks for confirmation, deletes through the facade and, like adding, keeps the
 * localhost entry's ConnectedServers in step for non-localhost endpoints.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Xml.Serialization;
using Ascom.Unite.Presentation.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.Converters;
using Ascom.Unite.Presentation.Enums;
using Ascom.Unite.Presentation.Extensions.Enums;
using Ascom.Unite.Presentation.Extensions.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Models;
using Ascom.Unite.Presentation.Properties;
using Ascom.Unite.Presentation.Common.Extensions.Objects;
using Ascom.Unite.Presentation.Extensions.Localization;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.ViewModels;
using Task = System.Threading.Tasks.Task;
using Ascom.Unite.Presentation.SystemSetup.Extensions.Models;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
	/// <summary>
	/// With a shared creation policy, MEF hands every importer in a container the same instance, so
	/// the endpoint list and NewServer are shared state across those views.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class ServerViewModel : BindableBase
	{
		private readonly IEventAggregator eventAggregator;
		private AddServerEndpointUiModel newServer;
		/// <summary>
		/// Supplies the localized title, statement and question for the disconnect confirmation
		/// dialog by key.
		/// </summary>
		private readonly ResourceManager resourceManager = new ResourceManager(
			"Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

		/// <summary>
		/// Holds both real endpoints and the blank add entry; GetHostNames separates them by exact
		/// runtime type.
		/// </summary>
		private readonly ObservableCollection<ServerEndpointUiModel> serverCollection =
			new ObservableCollection<ServerEndpointUiModel>();

		private readonly CollectionViewSource servers = new CollectionViewSource();

		[ImportingConstructor]
		public ServerViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastServerEndpointSelectedEvent lastEndpointSelectedEvent)
		{
		    servers.Source = serverCollection;

             // Entries whose IsPersisted is true sort ahead of those where it is false; the view,
             // not the collection, carries this order.
             servers.SortDescriptions.Add(new SortDescription("IsPersisted", ListSortDirection.Descending));

            AddServerCommand = CreateAddServerCommand();
            CancelEditCommand = CreateCancelEditCommand();

            // The command can run only with a non-null endpoint; deletion happens only after the
            // dialog returns true, and the dialog defaults to No.
            DisconnectServerCommand = new DelegateCommand<ServerEndpointUiModel>(
                selectedServer =>
                {
                    CommonDialogHelpers.ShowConfirmationDialog(resourceManager,
                        "Server_Confirmation_Disconnect_Title",
                        "Server_Confirmation_Disconnect_Statement",
                        "Server_Confirmation_Disconnect_Question",
                        result =>
                        {
                            // Any result other than true, including null, ends here without
                            // contacting the facade.
                            if (result == null || !(bool)result)
                            {
                                return;
                            }

                            // The continuation runs on the captured synchronization context, so
                            // the collection and ConnectedServers are changed there. A failed or
                            // cancelled delete leaves the server listed.
                            SystemSetupFacade.Instance.DeleteServerEndpoint(selectedServer.Id).
                                ContinueWith(
                                    task =>
                                    {
                                        if (task.IsFaulted || task.IsCanceled)
                                        {
                                            return;
                                        }

                                        // A removed non-localhost endpoint is also dropped from
                                        // the localhost entry's ConnectedServers, mirroring what
                                        // the add path links.
                                        var localhost = serverCollection.FirstOrDefault(server => server.IsLocalhost == true);
                                        if (localhost != null && !selectedServer.IsLocalhost)
                                        {
                                            localhost.ConnectedServers.Remove(selectedServer);
                                        }

                                        serverCollection.Remove(selectedServer);

                                        // The handler is attached so that edits to the new entry's
                                        // Host or Port re-evaluate the add and cancel commands.
                                        if (serverCollection.Count == 0)
                                        {
                                            NewServer = new AddServerEndpointUiModel(GetHostNames);
                                            serverCollection.Add(NewServer);
                                            NewServer.PropertyChanged += NewServerEndpointOnPropertyChanged;
                                        }
                                    },
                                    TaskScheduler.FromCurrentSynchronizationContext());
                        },
                        ConfirmationViewModel.DefaultButton.No
                    );
                },
                selectedServer => selectedServer != null);
                this.eventAggregator = eventAggregator;

            // Every published endpoint goes through the same load path as the constructor's
            // last-selected payload.
            eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Subscribe(UpdateUiWithServerInfo);

            // With no last-selected endpoint, the view starts with only the blank add entry;
            // otherwise it starts with that endpoint and no add entry.
            if (lastEndpointSelectedEvent.Payload == null)
            {
                NewServer = new AddServerEndpointUiModel(GetHostNames);
                serverCollection.Add(NewServer);
                NewServer.PropertyChanged += NewServerEndpointOnPropertyChanged;
            }
            else
            {
                UpdateUiWithServerInfo(lastEndpointSelectedEvent.Payload);
            }
        }

        public DelegateCommand<AddServerEndpointUiModel> AddServerCommand { get; private set; }

		public DelegateCommand<AddServerEndpointUiModel> CancelEditCommand { get; private set; }

		public DelegateCommand<ServerEndpointUiModel> DisconnectServerCommand { get; private set; }

		public string ResourceString => string.Empty;

		public CollectionViewSource Servers => servers;

		public AddServerEndpointUiModel NewServer
		{
			get => newServer;
			set
			{
				if (newServer != value)
				{
					newServer = value;
					// Raised only on an actual reference change, so setting the same entry twice
					// notifies once.
					OnPropertyChanged(() => NewServer);
				}
			}
		}

		public bool ShowDisconnectButton => true;

		/// <summary>
		/// A null model is ignored. An endpoint whose Id is already listed reuses the listed
		/// object, so repeated selections do not add duplicates.
		/// </summary>
		public void UpdateUiWithServerInfo(ServerEndpointModel serverModel)
		{
			if (serverModel == null)
			{
				return;
			}

			var server = ServerEndpointConverter.Convert(serverModel);

		    var shown = serverCollection.FirstOrDefault(s => s.Id == server.Id);
		    if (shown != null)
		    {
		        server = shown;
		    }
		    else
		    {
		        serverCollection.Add(server);
		    }

            // Progress starts at 1; each of the two loads adds 33, so it reads 67 once both have
            // started.
            server.IsBusy = true;
            server.Progress = 1;
		    var task1 = Task.Factory.StartNew(() =>
		    {
		        GetVersion(server);
		    });

		    var task2 = Task.Factory.StartNew(() =>
		    {
		        GetEnvironment(server);
		    });
            // GetVersion and GetEnvironment return once their facade calls are started, so this
            // wait ends before results arrive; results land later through their continuations.
            Task.WaitAll(task1, task2);
        }

        /// <summary>
        /// Returns the hosts of real endpoints other than the one with the given id. For example,
        /// with the blank entry plus endpoints 1 "a" and 2 "b", an id of 1 yields only "b".
        /// </summary>
        protected IEnumerable<string> GetHostNames(int id)
        {
            return serverCollection.Where(ep => ep.GetType() != typeof(AddServerEndpointUiModel)).
                Where(ep => ep.Id != id).Select(ep => ep.Host);
        }

        /// <summary>
        /// On a canceled or faulted request, the fault is recorded and Connected is set to false;
        /// on success, the environment is stored and any earlier failure is cleared.
        /// </summary>
        private static void GetEnvironment(ServerEndpointUiModel server)
        {
            Dispatcher.BeginInvoke(() => { server.Progress += 33; });
            SystemSetupFacade.Instance.GetEnvironment(ServerEndpointConverter.Convert(server)).
                ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (task.IsCanceled || task.IsFaulted)
                        {
                            server.Failed = true;
                            server.FailedException = task.Exception;
                            server.Connected = false;
                        }
                        else
                        {
                            server.Environment = task.Result;
                            server.Connected = true;
                            server.Failed = false;
                            server.FailedException = null;
                        }

                        // IsBusy is cleared here in both outcomes and nowhere else in this class,
                        // so it tracks the environment request, not the version request.
                        server.IsBusy = false;
                    });
                });
        }

        /// <summary>
        /// Builds SoftwareVersion from the versions of assemblies whose names start with "Ascom",
        /// excluding the license utilities assembly, and passes them to VersionConverter as
        /// strings.
        /// </summary>
        private static void GetVersion(ServerEndpointUiModel server)
        {
            Dispatcher.BeginInvoke(() => { server.Progress += 33; });
            // If GetVersions fails, reading task.Result faults this continuation, and the next
            // one, limited to OnlyOnRanToCompletion, then never sets SoftwareVersion.
            SystemSetupFacade.Instance.GetVersions(ServerEndpointConverter.Convert(server)).
                ContinueWith(task => new VersionConverter().Convert(
                    task.Result.Where(item => item.AssemblyName.StartsWith("Ascom")).
                        Where(item => !item.AssemblyName.StartsWith("Ascom.Unite.LicenseUtilities", StringComparison.Ordinal)).
                        Select(item => item.Version), typeof (string),
                    3,
                    CultureInfo.CurrentUICulture).ToString()
                    ).ContinueWith(task =>
                    {
                        Dispatcher.BeginInvoke(() => { server.SoftwareVersion = task.Result; });
                    }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Entries with validation errors are ignored. Otherwise the host and port go to the
        /// facade, and on success the returned endpoint replaces the blank entry.
        /// </summary>
        private DelegateCommand<AddServerEndpointUiModel> CreateAddServerCommand()
		{
			return new DelegateCommand<AddServerEndpointUiModel>(serverToAdd =>
			{
                if (serverToAdd.HasErrors)
                {
                    return;
                }

                // Detaches the blank entry's handler before the request so its later edits no
                // longer drive command state.
                NewServer.PropertyChanged -= NewServerEndpointOnPropertyChanged;
                SystemSetupFacade.Instance.AddServerEndpoint(new ServerEndpointModel
				{
				    Host = serverToAdd.Host, Port = serverToAdd.Port
				}).ContinueWith(task =>
                    {
                        // A faulted add returns without touching the list, leaving the blank entry
                        // in place.
                        if (task.IsFaulted)
                        {
                            return;
                        }

                        var addedServerEndpoint = new ServerEndpointUiModel(GetHostNames, serverToAdd);
                        // The UI update starts the two loads once the endpoint has its id and
                        // trimmed host, so version and environment use the confirmed values.
                        UpdateUiWithServerInfo(addedServerEndpoint, task);

                    }, TaskContinuationOptions.None)
                    .ContinueWith(completed =>
                        {
                            // Queued after the list update from the previous continuation, so a
                            // new blank entry is created only if the list is still empty and none
                            // is pending.
                            Dispatcher.BeginInvoke(() =>
                            {
                                if (serverCollection.Count <= 0 && NewServer == null)
                                {
                                    NewServer = new AddServerEndpointUiModel(GetHostNames);
                                    NewServer.PropertyChanged += NewServerEndpointOnPropertyChanged;
                                    serverCollection.Add(NewServer);
                                }
                            });
                        },
                        TaskContinuationOptions.None);
            }, AddCommandCanExecute);
		}

		/// <summary>
		/// Makes the given entry the view's current item, ends its editing state and refreshes both
		/// commands' availability.
		/// </summary>
		private DelegateCommand<AddServerEndpointUiModel> CreateCancelEditCommand()
		{
            return new DelegateCommand<AddServerEndpointUiModel>(selectedServer =>
			{
				servers.View.MoveCurrentTo(selectedServer);
				selectedServer.IsEditing = false;

				AddServerCommand.RaiseCanExecuteChanged();
				CancelEditCommand.RaiseCanExecuteChanged();
			});
		}

        /// <summary>
        /// Prism's PropertySupport compares the raised name with the member named in each
        /// expression, so only Host and Port changes refresh the two commands.
        /// </summary>
        private void NewServerEndpointOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Expression<Func<string>> newServerHost = () => ((AddServerEndpointUiModel)sender).Host;
            Expression<Func<int>> newServerPort = () => ((AddServerEndpointUiModel) sender).Port;
            if (PropertySupport.PropertyNamesAreEqual(propertyChangedEventArgs.PropertyName, newServerHost)
                || PropertySupport.PropertyNamesAreEqual(propertyChangedEventArgs.PropertyName, newServerPort))
            {
                if (AddServerCommand != null)
                {
                    AddServerCommand.RaiseCanExecuteChanged();
                }
                if (CancelEditCommand != null)
                {
                    CancelEditCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Requires a non-null entry, a non-empty host, a positive port and no validation errors;
        /// for example, host "srv" with port 0 cannot be added.
        /// </summary>
        private bool AddCommandCanExecute(AddServerEndpointUiModel serverToAdd)
		{
			return serverToAdd != null
				   && !string.IsNullOrEmpty(serverToAdd.Host) && serverToAdd.Port > 0 && !serverToAdd.HasErrors;
		}

        /// <summary>
        /// Swaps the blank entry for the confirmed endpoint, selects it and starts both loads
        /// without waiting for them.
        /// </summary>
        private void UpdateUiWithServerInfo(ServerEndpointUiModel addedServerEndpoint, Task<ServerEndpointModel> task)
        {
            Dispatcher.BeginInvoke(() =>
            {
                serverCollection.Remove(NewServer);
                NewServer = null;

                addedServerEndpoint.Confirmed = true;
                // The host and id come from the facade's result rather than the form, so the
                // listed endpoint matches what was stored.
                addedServerEndpoint.Host = task.Result.Host.Trim();
                addedServerEndpoint.Id = task.Result.Id;
                addedServerEndpoint.Refresh(task.Result.Timestamp);
                serverCollection.Add(addedServerEndpoint);

                var localhost = serverCollection.FirstOrDefault(server => server.IsLocalhost == true);
                if (localhost != null && !addedServerEndpoint.IsLocalhost)
                {
                    localhost.ConnectedServers.Add(addedServerEndpoint);
                }

                // Makes the new endpoint the current item of the sorted view.
                servers.View.MoveCurrentTo(addedServerEndpoint);

                Task.Factory.StartNew(() => GetVersion(addedServerEndpoint));
                Task.Factory.StartNew(() => GetEnvironment(addedServerEndpoint));
            });
        }
	}
}
