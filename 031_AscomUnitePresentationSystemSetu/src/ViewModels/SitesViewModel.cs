/*
 * A view model, exported as one shared MEF instance, that gathers the sites of every server
 * endpoint into one list, lets the user add or close sites, and keeps loaded sites in step with
 * server notifications. The constructor first subscribes to site and password-policy
 * notifications, then loads the endpoints and, for each one, its environment and its sites,
 * keeping IsBusy true until those loads end. Property changes on loaded or confirmed sites reach
 * OnSiteChanged, which sends Name and Comment edits back to the server. The subscribeUpdating flag
 * mutes that path while notification data is being projected onto a site.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.ModelObjects;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Prism.Commands;
    using Prism.Mvvm;

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SitesViewModel : BindableBase
    {
        /// <summary>
        /// The loop in GetSites skips AddSiteUiModel items, so code that walks this collection must
        /// not assume that every element is a real site.
        /// </summary>
        private readonly AddCollection<SiteUiModel, AddSiteUiModel> sites = new AddCollection<SiteUiModel, AddSiteUiModel>();
        /// <summary>
        /// Filled once from GetServerEndpoints. Sites must point at the instances held here, which
        /// is why their endpoints are looked up again by Id after loading and after adding.
        /// </summary>
        private readonly ObservableCollection<ServerEndpointUiModel> serverEndpoints = new ObservableCollection<ServerEndpointUiModel>();
        private SiteUiModel selectedSite;
        private bool isBusy;

        /// <summary>
        /// True only while SiteConverter.Project writes server data into a site, so OnSiteChanged
        /// ignores those writes instead of sending them back to the server as edits.
        /// </summary>
        private bool subscribeUpdating;

        [ImportingConstructor]
        public SitesViewModel()
        {
            this.subscribeUpdating = false;

            // Notifications for site Ids not in the list are ignored. Two sites sharing an Id
            // would make SingleOrDefault throw. For a match, the site, its active directory
            // settings and its password policy are fetched separately, and each is applied on its
            // own.
            PublishSubscribeFacade.Instance.Subscribe("SiteUpdated 06F8CB74-1C8A-4580-91BF-4441A1E25801", data =>
                {
                    var notification = SiteNotification.Parse(data);
                    SiteUiModel site = this.sites.SingleOrDefault(item => item.Id == notification.SiteId);
                    if (site != null)
                    {
                        SystemSetupFacade.Instance.GetSite(site.Id, endpoint: ServerEndpointConverter.Convert(site.ServerUiEndpoint)).ContinueWith(task =>
                            {
                                // The flag is raised before projecting so that every change this
                                // raises is skipped by OnSiteChanged. The finally block clears it
                                // even if Project throws; otherwise later user edits would never
                                // be saved.
                                this.subscribeUpdating = true;
                                try
                                {
                                    SiteConverter.Project(task.Result, site);
                                }
                                finally
                                {
                                    this.subscribeUpdating = false;
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());

                        SystemSetupFacade.Instance.GetActiveDirectory(site, endpoint: ServerEndpointConverter.Convert(site.ServerUiEndpoint))
                                        .ContinueWith(
                                                task =>
                                                {
                                                    Dispatcher.BeginInvoke(() =>
                                                    {
                                                        // A failed lookup leaves the current active
                                                        // directory values untouched.
                                                        if (task.IsFaulted)
                                                        {
                                                            return;
                                                        }

                                                        if (task.Result != null)
                                                        {
                                                            // The flag stays set while the four fields are
                                                            // copied and is cleared right after the copy.
                                                            site.ActiveDirectory.DisableTriggerPropertyChanged = true;

                                                            var activeDirectory = task.Result;
                                                            if (activeDirectory != null)
                                                            {
                                                                site.ActiveDirectory.Id = activeDirectory.Id;
                                                                site.ActiveDirectory.Domain = activeDirectory.Domain;
                                                                site.ActiveDirectory.DomainContainer = activeDirectory.DomainContainer;
                                                                site.ActiveDirectory.DomainContextType = activeDirectory.DomainContextType;
                                                            }

                                                            site.ActiveDirectory.DisableTriggerPropertyChanged = false;
                                                        }
                                                    });
                                                },
                                                TaskScheduler.FromCurrentSynchronizationContext());

                        // A faulted request or a null policy leaves the site's current policy
                        // unchanged.
                        UserFacade.Instance.GetPasswordPolicy(SiteConverter.Convert(site)).ContinueWith(task =>
                            {
                                Dispatcher.BeginInvoke(() =>
                                    {
                                        if (task.IsFaulted)
                                        {
                                            return;
                                        }

                                        var passwordPolicy = task.Result;
                                        if (passwordPolicy == null)
                                        {
                                            return;
                                        }

                                        site.PasswordPolicy.Id = passwordPolicy.Id;
                                        site.PasswordPolicy.LowerCaseCharactersRequired = passwordPolicy.LowerCaseCharactersRequired;
                                        site.PasswordPolicy.MinimumTotalLength = passwordPolicy.MinimumTotalLength;
                                        site.PasswordPolicy.NumericCharactersRequired = passwordPolicy.NumericCharactersRequired;
                                        site.PasswordPolicy.RepeatedCharactersAllowed = passwordPolicy.RepeatedCharactersAllowed;
                                        site.PasswordPolicy.SequentialCharactersAllowed = passwordPolicy.SequentialCharactersAllowed;
                                        site.PasswordPolicy.SpecialCharactersRequired = passwordPolicy.SpecialCharactersRequired;
                                        site.PasswordPolicy.UpperCaseCharactersRequired = passwordPolicy.UpperCaseCharactersRequired;
                                    });
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                    }
                },
                false);

            PublishSubscribeFacade.Instance.Subscribe("PasswordPolicyUpdated 5D464D59-97FC-4E20-A1FC-98E62DAB16E2", data =>
            {
                PasswordPolicyNotification notification = PasswordPolicyNotification.Parse(data);

                // Notifications raised by this same session are skipped, so a policy this client
                // saved is not fetched again.
                if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                {
                    SiteUiModel site = this.sites.SingleOrDefault(item => item.Id == notification.SiteId);
                    if (site != null)
                    {
                        UserFacade.Instance.GetPasswordPolicy(SiteConverter.Convert(site)).ContinueWith(task =>
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                if (task.IsFaulted)
                                {
                                    return;
                                }

                                var passwordPolicy = task.Result;
                                if (passwordPolicy == null)
                                {
                                    return;
                                }

                                site.PasswordPolicy.Id = passwordPolicy.Id;
                                site.PasswordPolicy.LowerCaseCharactersRequired = passwordPolicy.LowerCaseCharactersRequired;
                                site.PasswordPolicy.MinimumTotalLength = passwordPolicy.MinimumTotalLength;
                                site.PasswordPolicy.NumericCharactersRequired = passwordPolicy.NumericCharactersRequired;
                                site.PasswordPolicy.RepeatedCharactersAllowed = passwordPolicy.RepeatedCharactersAllowed;
                                site.PasswordPolicy.SequentialCharactersAllowed = passwordPolicy.SequentialCharactersAllowed;
                                site.PasswordPolicy.SpecialCharactersRequired = passwordPolicy.SpecialCharactersRequired;
                                site.PasswordPolicy.UpperCaseCharactersRequired = passwordPolicy.UpperCaseCharactersRequired;
                                site.PasswordPolicy.UserBlockingActivated = passwordPolicy.UserBlockingActivated;
                            });
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
            },
            false);

            // Cleared by the second continuation, which runs however the first one ends, so a
            // failed endpoint load still ends the busy state.
            this.IsBusy = true;
            SystemSetupFacade.Instance.GetServerEndpoints().ContinueWith(task =>
            {
                // If GetServerEndpoints faulted, reading Result throws here and nothing below
                // runs. IsBusy is still reset afterward.
                ServerEndpointUiModel[] endpoints = task.Result.Select(endpoint => ServerEndpointConverter.Convert(endpoint)).ToArray();
                Dispatcher.BeginInvoke(() =>
                {
                    this.serverEndpoints.AddRange(endpoints);
                });

                // Both calls return lazy Select results, so no request starts on these lines.
                var environments = this.GetEnvironments(endpoints);
                var sites = this.GetSites(endpoints);

                Task.WaitAll(environments.ToArray());
                Task.WaitAll(sites.ToArray());
            }).ContinueWith(completed =>
            {
                Dispatcher.BeginInvoke(() => this.IsBusy = false);
            });

            // The new site is unconfirmed. Its endpoint is the first localhost endpoint, or null
            // if there is none, and a null endpoint keeps AddCommand disabled.
            this.PreAddCommand = new DelegateCommand(() => this.Sites.Add(new SiteUiModel()
            {
                Confirmed = false,
                ServerUiEndpoint = this.serverEndpoints.FirstOrDefault(
                                        server => server.IsLocalhost)
            }));

            // Can run only when the selected site has an endpoint. On success the site is marked
            // confirmed and takes the Id the server assigned. Only then is OnSiteChanged attached,
            // so edits made before confirmation are never sent as updates. The last continuation
            // clears IsBusy whether or not the add succeeded.
            this.AddCommand = new DelegateCommand(
                () =>
                {
                    this.IsBusy = true;

                    SystemSetupFacade.Instance.AddSite(SiteConverter.Convert(this.SelectedSite)).ContinueWith(task =>
                        {
                            this.SelectedSite.Confirmed = true;
                            this.SelectedSite.Id = task.Result.Id;
                            // A missing endpoint maps to Id 0, which matches nothing unless some
                            // endpoint has Id 0. The site is then left with a null endpoint.
                            var id = this.SelectedSite.ServerUiEndpoint != null ? this.SelectedSite.ServerUiEndpoint.Id : 0;
                            this.SelectedSite.ServerUiEndpoint = this.serverEndpoints.FirstOrDefault(endpoint => endpoint.Id == id);
                            this.SelectedSite.PropertyChanged += this.OnSiteChanged;
                        },
                        TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(completed => this.IsBusy = false, TaskScheduler.FromCurrentSynchronizationContext());
                },
                () => this.SelectedSite != null && this.SelectedSite.ServerUiEndpoint != null);

            // Removes the site from the local list only and clears the selection. No facade call
            // is made.
            this.CloseCommand = new DelegateCommand(() =>
                {
                    this.Sites.Remove(this.SelectedSite);
                    this.SelectedSite = null;
                });
        }

        public DelegateCommand PreAddCommand { get; private set; }

        public DelegateCommand AddCommand { get; private set; }

        public DelegateCommand CloseCommand { get; private set; }

        /// <summary>
        /// Set from the constructor and from continuations on the UI context or the dispatcher.
        /// Each set raises a change notification, even when the value is unchanged.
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
                this.OnPropertyChanged(() => this.IsBusy);
            }
        }

        public AddCollection<SiteUiModel, AddSiteUiModel> Sites
        {
            get { return this.sites; }
        }

        public ObservableCollection<ServerEndpointUiModel> ServerEndpoints
        {
            get
            {
                return this.serverEndpoints;
            }
        }

        /// <summary>
        /// The setter raises a change notification on every assignment, including a repeat of the
        /// same value.
        /// </summary>
        public SiteUiModel SelectedSite
        {
            get
            {
                return this.selectedSite;
            }

            set
            {
                this.selectedSite = value;
                this.OnPropertyChanged(() => this.SelectedSite);
            }
        }

        /// <summary>
        /// Attached only to sites loaded by GetSites or confirmed by AddCommand. A Name or Comment
        /// change sends the whole site to UpdateSite and then refreshes the site with the timestamp
        /// the server returns. A ServerUiEndpoint change re-checks whether AddCommand can run.
        /// Changes to other properties, and every change made while subscribeUpdating is true, are
        /// ignored.
        /// </summary>
        private void OnSiteChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!this.subscribeUpdating)
            {
                var site = sender as SiteUiModel;
                if (site != null)
                {
                    switch (propertyChangedEventArgs.PropertyName)
                    {
                        case nameof(SiteUiModel.Name):
                        case nameof(SiteUiModel.Comment):
                            SystemSetupFacade.Instance.UpdateSite(SiteConverter.Convert(site)).ContinueWith(task => site.Refresh(task.Result.Timestamp));
                            break;
                        case nameof(SiteUiModel.ServerUiEndpoint):
                            {
                                this.RaiseCanExecute();
                            }

                            break;
                    }
                }
            }
        }

        private void RaiseCanExecute()
        {
            this.AddCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns a lazy sequence, so each request starts only when the sequence is enumerated.
        /// </summary>
        private IEnumerable<Task> GetEnvironments(IEnumerable<ServerEndpointUiModel> endpoints)
        {
            return endpoints.Select(this.GetEnvironment);
        }

        /// <summary>
        /// Result is read before Connected is assigned, so an endpoint whose request faulted throws
        /// there and is never marked connected.
        /// </summary>
        private Task GetEnvironment(ServerEndpointUiModel endpoint)
        {
            return SystemSetupFacade.Instance.GetEnvironment(ServerEndpointConverter.Convert(endpoint)).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        endpoint.Environment = task.Result;
                        endpoint.Connected = true;
                    });
                });
        }

        private IEnumerable<Task> GetSites(IEnumerable<ServerEndpointUiModel> endpoints)
        {
            return endpoints.Select(this.GetSites);
        }

        /// <summary>
        /// After the new sites are added, with OnSiteChanged attached to each, every
        /// non-placeholder site in the whole list has its endpoint looked up again, not just the
        /// new ones. A site converted with endpoint Id 4 ends up holding the Id 4 instance from
        /// serverEndpoints. A site with no endpoint uses Id 0.
        /// </summary>
        private Task GetSites(ServerEndpointUiModel endpoint)
        {
            return SystemSetupFacade.Instance.GetSites(ServerEndpointConverter.Convert(endpoint)).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                        {
                            // The conversion is deferred: each site is converted as AddRange
                            // enumerates the sequence.
                            var sites = task.Result.Select(site => SiteConverter.Convert(site));
                            this.Sites.AddRange(
                                sites,
                                site =>
                                    {
                                        site.PropertyChanged += this.OnSiteChanged;
                                    });
                            foreach (var site in this.Sites.Where(site => !(site is AddSiteUiModel)))
                            {
                                var id = site.ServerUiEndpoint != null ? site.ServerUiEndpoint.Id : 0;
                                site.ServerUiEndpoint = this.serverEndpoints.FirstOrDefault(item => item.Id == id);
                            }
                        });
                });
        }
    }
}
