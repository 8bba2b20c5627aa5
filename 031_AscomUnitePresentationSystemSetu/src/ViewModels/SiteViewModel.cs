/*
 * Keeps a shared list of sites for a setup screen and sends edits to each site's name, comment,
 * directory settings and password policy back through the facades. The constructor wires the
 * collection, subscribes to server notifications, loads directory and password data for the last
 * selected site, then listens for later site selections and appends an unsaved entry for adding a
 * site. Sites added to the collection get their PropertyChanged handlers in
 * SiteCollectionOnCollectionChanged, and SiteOnPropertyChanged routes each change by property name
 * to a TryUpdateModel method. Most server-driven writes run with nonUserUpdate set so they are not
 * sent back as saves. Facade results arrive on other threads and are moved to the UI thread with
 * Dispatcher.BeginInvoke before any model is touched.
 */
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SiteViewModel : BindableBase
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Backing list for the view. Its CollectionChanged handler attaches and detaches the
        /// per-site listeners, so sites must enter and leave the screen through this collection for
        /// edits to be saved.
        /// </summary>
        private readonly ObservableCollection<SiteUiModel> siteCollection = new ObservableCollection<SiteUiModel>();
        /// <summary>
        /// Bound view over siteCollection. Sorting IsPersisted descending puts true before false,
        /// so saved sites come first and the unsaved entry comes last.
        /// </summary>
        private readonly CollectionViewSource sites = new CollectionViewSource();
        /// <summary>
        /// Looks up the dialog title keys passed to CommonDialogHelpers, such as "Error_Title" and
        /// "ActiveDirectory_SuccessfulSave".
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
        private AddSiteUiModel newSite;
        /// <summary>
        /// While true, SiteOnPropertyChanged returns at once. It is set and cleared around
        /// synchronous writes on the UI thread, so a write that throws in between would leave every
        /// later edit ignored.
        /// </summary>
        private bool nonUserUpdate;
        /// <summary>
        /// Applied together with failedLoginLimit when user blocking is switched on. When blocking
        /// is off, both are written as zero.
        /// </summary>
        private readonly TimeSpan blockingPeriod = new TimeSpan(0, 0, 5);
        /// <summary>
        /// A limit of 0 means blocking is off. UserBlockingActivated is derived from it, for
        /// example 3 gives true and 0 gives false.
        /// </summary>
        private const int failedLoginLimit = 3;
        /// <summary>
        /// Initial and maximum count of 1 lets only one password policy save run at a time. It is
        /// released inside the dispatcher callback of that save, not when the awaited task
        /// completes.
        /// </summary>
        private readonly SemaphoreSlim isBusyValidatingActiveDirectoryMutex = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The CollectionChanged handler is attached before any site is added, so the payload site
        /// and the unsaved entry both get their listeners. The notification subscriptions are also
        /// made before the initial load.
        /// </summary>
        [ImportingConstructor]
        public SiteViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastSiteSelectedEvent lastSiteSelectedEvent)
        {
            this.eventAggregator = eventAggregator;
            this.siteCollection.CollectionChanged += this.SiteCollectionOnCollectionChanged;
            this.sites.Source = this.siteCollection;
            this.sites.SortDescriptions.Add(new SortDescription("IsPersisted", ListSortDirection.Descending));
            this.AddSiteCommand = this.CreateAddSiteCommand();
            this.CancelEditCommand = this.CreateCancelEditCommand();
            this.SubscribeToSiteUpdatedEvents();
            // The collection was created empty with the instance, so at this point the branch is
            // taken only when a payload exists.
            if (lastSiteSelectedEvent.Payload != null || this.siteCollection.Count > 0)
            {
                this.UpdateUiWithSiteInfo(lastSiteSelectedEvent.Payload);
                // For each listed site, two independent fetches start: directory settings and
                // password policy. Their callbacks can finish in either order on the UI thread.
                foreach (var site in this.siteCollection)
                {
                    if (lastSiteSelectedEvent.Payload != null)
                    {
                        // The continuation runs on a pool thread, so all model changes are queued
                        // to the dispatcher.
                        SystemSetupFacade.Instance.GetActiveDirectory(site, ServerEndpointConverter.Convert(site.ServerUiEndpoint)).ContinueWith(task =>
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                if (!task.IsFaulted)
                                {
                                    if (task.Result != null)
                                    {
                                        var activeDirectory = task.Result;
                                        this.nonUserUpdate = true;
                                        // Passing false keeps DisableTriggerPropertyChanged off
                                        // during the copy. Because nonUserUpdate is set, the
                                        // changes still do not reach a save.
                                        UpdateUiWithActiveDirectoryInfo(site, activeDirectory, false);
                                        this.nonUserUpdate = false;
                                    }

                                    // Runs even when no directory came back, so a site without
                                    // stored settings still has a backup for
                                    // OnCancelActiveDirectoryDomainCommand to restore.
                                    site.ActiveDirectory.CreateBackup();
                                }
                            });
                        });

                        UserFacade.Instance.GetPasswordPolicy(SiteConverter.Convert(site))
                        .ContinueWith(task =>
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                if (!task.IsFaulted)
                                {
                                    if (task.Result != null)
                                    {
                                        var passwordPolicy = task.Result;
                                        // Sets the toggle on the fetched object before the copy.
                                        // UpdateUiWithPasswordPolicyInfo also derives it the same
                                        // way.
                                        passwordPolicy.UserBlockingActivated = passwordPolicy.FailedLoginLimit != 0;
                                        nonUserUpdate = true;
                                        UpdateUiWithPasswordPolicyInfo(site, passwordPolicy, false);
                                        nonUserUpdate = false;
                                    }
                                }
                            });
                        });
                    }
                }
            }

            // Later selections go through UpdateUiWithSiteInfo, which ignores a site whose Id is
            // already listed.
            this.eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.UpdateUiWithSiteInfo);

            // The entry a new site is typed into; it sorts after the persisted sites.
            this.AddEmptySite();
        }

        public DelegateCommand<AddSiteUiModel> AddSiteCommand { get; private set; }

        public DelegateCommand<AddSiteUiModel> CancelEditCommand { get; private set; }

        /// <summary>
        /// The view the screen binds to. It is also used to move the current item to a newly added
        /// or cancelled site.
        /// </summary>
        public CollectionViewSource Sites => this.sites;

        /// <summary>
        /// The unsaved entry created by AddEmptySite. UpdateUiWithSiteInfo(addedSite, task) removes
        /// it from the list and sets it to null once the server confirms the add.
        /// </summary>
        public AddSiteUiModel NewSite
        {
            get => newSite;
            set { newSite = value; OnPropertyChanged(() => NewSite); }
        }

        /// <summary>
        /// Converts the model and adds it only if no listed site has the same Id. For example,
        /// selecting the site with Id 7 twice adds it once. The Add fires CollectionChanged, which
        /// wires the site's handlers and commands.
        /// </summary>
        public void UpdateUiWithSiteInfo(SiteModel siteModel)
        {
            var site = SiteConverter.Convert(siteModel);
            if (this.siteCollection.All(s => s.Id != site.Id))
            {
                this.siteCollection.Add(site);
            }
        }

        /// <summary>
        /// The parameter is the unsaved entry. The command is enabled whenever one is passed.
        /// </summary>
        private static bool AddSiteCommandCanExecute(AddSiteUiModel siteToAdd)
        {
            return siteToAdd != null;
        }

        /// <summary>
        /// Picks one of four paths from ADActionState and IsSCIM: delete, save without validation
        /// for SCIM, validate then save, or validate only. Each path clears the busy flag on the UI
        /// thread when the facade call finishes.
        /// </summary>
        private void TryUpdateModelAD(SiteUiModel siteUiModel)
        {
            if (siteUiModel == null)
            {
                return;
            }

            // The guard makes SiteOnPropertyChanged ignore the busy-flag change.
            this.nonUserUpdate = true;
            siteUiModel.IsBusyValidatingActiveDirectory = true;
            this.nonUserUpdate = false;

            // Checked before the SCIM test, so a delete takes this branch whatever IsSCIM holds.
            if (siteUiModel.ActiveDirectory.ADActionState == ActiveDirectoryModel.ActionState.Delete)
            {
                SystemSetupFacade.Instance.DeleteActiveDirectory(siteUiModel.ActiveDirectory, SiteConverter.Convert(siteUiModel))
                .ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        this.nonUserUpdate = true;
                        siteUiModel.IsBusyValidatingActiveDirectory = false;
                        this.nonUserUpdate = false;

                        // After a delete the site gets an empty ActiveDirectoryModel. A failed
                        // delete is reported and keeps the model, so the edit can be retried or
                        // cancelled.
                        if (task.IsFaulted)
                        {
                            SystemSetupFacade.Instance.HandleUnknownExceptions(task.Exception, "DeleteActiveDirectory");
                            return;
                        }

                        siteUiModel.ActiveDirectory = new ActiveDirectoryModel();
                    });
                });
            }
            else if (siteUiModel.ActiveDirectory.IsSCIM && siteUiModel.ActiveDirectory.ADActionState == ActiveDirectoryModel.ActionState.Save)
            {
                // SCIM settings are saved directly with no domain validation. On success only the
                // busy flag is cleared, and nothing from the returned model is copied back.
                SystemSetupFacade.Instance.SaveActiveDirectory(siteUiModel.ActiveDirectory, SiteConverter.Convert(siteUiModel))
                .ContinueWith(task2 =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (task2.IsFaulted)
                        {
                            this.nonUserUpdate = true;
                            siteUiModel.IsBusyValidatingActiveDirectory = false;
                            this.nonUserUpdate = false;
                            SystemSetupFacade.Instance.HandleUnknownExceptions(task2.Exception, "SaveActiveDirectory");
                        }
                        else
                        {
                            siteUiModel.IsBusyValidatingActiveDirectory = false;
                        }
                    });
                });
            }
            else if (siteUiModel.ActiveDirectory.ADActionState == ActiveDirectoryModel.ActionState.Save)
            {
                // Non-SCIM saves validate the domain first. If validation is invalid, a warning
                // shows the validation text and nothing is saved. If validation faults or returns
                // null, only the busy flag is cleared.
                SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(siteUiModel.ActiveDirectory, SiteConverter.Convert(siteUiModel))
                .ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        this.nonUserUpdate = true;
                        siteUiModel.IsBusyValidatingActiveDirectory = false;
                        this.nonUserUpdate = false;

                        if (!task.IsFaulted)
                        {
                            if (task.Result != null)
                            {
                                if (!task.Result.IsValid)
                                {
                                    CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Error_Title", () => task.Result.ValidationInformation, ModalDialogIconType.Warning);
                                }
                                else
                                {
                                    // Runs only after a valid result. The save is chained inside
                                    // the validation callback, so the two calls never overlap for
                                    // this site.
                                    SystemSetupFacade.Instance.SaveActiveDirectory(siteUiModel.ActiveDirectory, SiteConverter.Convert(siteUiModel))
                                     .ContinueWith(task2 =>
                                     {
                                         Dispatcher.BeginInvoke(() =>
                                         {
                                             if (task2.IsFaulted)
                                             {
                                                 this.nonUserUpdate = true;
                                                 siteUiModel.IsBusyValidatingActiveDirectory = false;
                                                 this.nonUserUpdate = false;

                                                 CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Error_Title", () => task.Result.ValidationInformation, ModalDialogIconType.Warning);
                                             }
                                             else if (task2.Result != null)
                                             {
                                                 // Copying the saved model also takes a new backup,
                                                 // so a later cancel restores the saved values
                                                 // instead of the ones from before the save.
                                                 UpdateUiWithActiveDirectoryInfo(siteUiModel, task2.Result);
                                                 this.nonUserUpdate = true;
                                                 siteUiModel.IsBusyValidatingActiveDirectory = false;
                                                 this.nonUserUpdate = false;

                                                 // The success dialog shows the text from the
                                                 // validation step, not from the save result.
                                                 CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "ActiveDirectory_SuccessfulSave", () => task.Result.ValidationInformation, ModalDialogIconType.Information);
                                             }
                                         });
                                     });
                                }
                            }
                        }
                    });
                });
            }
            else if (siteUiModel.ActiveDirectory.ADActionState == ActiveDirectoryModel.ActionState.Verify)
            {
                // Validation only. The dialog title key and icon both follow IsValid, and nothing
                // is written to the site.
                SystemSetupFacade.Instance.ValidateActiveDirectoryDomain(siteUiModel.ActiveDirectory, SiteConverter.Convert(siteUiModel))
                         .ContinueWith(task =>
                         {
                             Dispatcher.BeginInvoke(() =>
                             {
                                 this.nonUserUpdate = true;
                                 siteUiModel.IsBusyValidatingActiveDirectory = false;
                                 this.nonUserUpdate = false;

                                 if (!task.IsFaulted)
                                 {
                                     if (task.Result != null)
                                     {
                                         CommonDialogHelpers.ShowInformationDialog(this.resourceManager, task.Result.IsValid ? "ActiveDirectory_SuccessfulConnect" : "Error_Title",
                                             () => task.Result.ValidationInformation, task.Result.IsValid ? ModalDialogIconType.Information : ModalDialogIconType.Warning);
                                     }
                                 }
                             });
                         });
            }
        }

        /// <summary>
        /// The semaphore queues concurrent saves. For example, two quick toggles save one after the
        /// other instead of overlapping.
        /// </summary>
        private async Task TryUpdateModelPasswordPolicy(SiteUiModel siteUiModel)
        {
            await this.isBusyValidatingActiveDirectoryMutex.WaitAsync();
            siteUiModel.IsBusyValidatingActiveDirectory = true;
            if (siteUiModel == null)
            {
                return;
            }

            // The screen shows only a toggle, which is turned into fixed values here. Activated
            // gives a limit of 3 and 5 seconds, and off gives 0 and a zero TimeSpan.
            if (siteUiModel.PasswordPolicy.UserBlockingActivated)
            {
                siteUiModel.PasswordPolicy.FailedLoginLimit = failedLoginLimit;
                siteUiModel.PasswordPolicy.BlockingPeriod = this.blockingPeriod;
            }
            else
            {
                siteUiModel.PasswordPolicy.FailedLoginLimit = 0;
                siteUiModel.PasswordPolicy.BlockingPeriod = new TimeSpan(0);
            }

            var site = SiteConverter.Convert(siteUiModel);
            // The awaited ContinueWith finishes as soon as BeginInvoke queues the callback. For
            // that reason the semaphore is released from inside the queued callback, on both the
            // faulted and the normal path.
            await UserFacade.Instance.AddOrUpdatePasswordPolicy(siteUiModel.PasswordPolicy, site)
            .ContinueWith(task =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    if (task.IsFaulted)
                    {
                        siteUiModel.IsBusyValidatingActiveDirectory = false;
                        this.isBusyValidatingActiveDirectoryMutex.Release();
                        return;
                    }

                    if (task.Result != null)
                    {
                        // Copies the server's answer, including its timestamp, back into the site.
                        UpdateUiWithPasswordPolicyInfo(siteUiModel, task.Result);
                        siteUiModel.IsBusyValidatingActiveDirectory = false;
                    }

                    this.isBusyValidatingActiveDirectoryMutex.Release();
                });
            });
        }


        /// <summary>
        /// Sends the converted site to the facade. The returned work is not awaited or checked
        /// here.
        /// </summary>
        private void TryUpdateModelSite(SiteUiModel siteUiModel)
        {
            if (siteUiModel == null)
            {
                return;
            }

            SystemSetupFacade.Instance.UpdateSite(SiteConverter.Convert(siteUiModel));
        }

        /// <summary>
        /// Registers four topic subscriptions. Each parses the notification, finds the listed site
        /// with the same SiteId, and does nothing if none matches. SingleOrDefault would throw if
        /// two sites shared an Id, which UpdateUiWithSiteInfo's duplicate check prevents.
        /// </summary>
        private void SubscribeToSiteUpdatedEvents()
        {
            PublishSubscribeFacade.Instance.Subscribe("SiteUpdated 06F8CB74-1C8A-4580-91BF-4441A1E25801",
                data =>
                {
                    var notification = SiteNotification.Parse(data);
                    var foundSite = this.siteCollection.SingleOrDefault(site => site.Id == notification.SiteId);
                    if (foundSite != null)
                    {
                        // Reloads the site from the server endpoint stored on that site.
                        SystemSetupFacade.Instance.GetSite(notification.SiteId, ServerEndpointConverter.Convert(foundSite.ServerUiEndpoint))
                        .ContinueWith(task =>
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                // Project receives a callback that sets the guard flag, so the
                                // values it writes into the site do not trigger a save. A failed
                                // reload leaves the site as it is.
                                if (!task.IsFaulted)
                                {
                                    SiteConverter.Project(task.Result, foundSite, this.PreventNonUserUpdateToTriggerAnotherUpdate());
                                }
                            });
                        });
                    }
                }, false);

            // Copies the server's directory settings with the guard set, then calls ForceUpdate so
            // bindings refresh without starting a save.
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF",
                data =>
                {
                    var notification = ActiveDirectoryNotification.Parse(data);
                    var foundSite = this.siteCollection.SingleOrDefault(site => site.Id == notification.SiteId);
                    if (foundSite != null)
                    {
                        SystemSetupFacade.Instance.GetActiveDirectory(foundSite, ServerEndpointConverter.Convert(foundSite.ServerUiEndpoint))
                        .ContinueWith(task =>
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                if (!task.IsFaulted)
                                {
                                    if (task.Result != null)
                                    {
                                        var activeDirectoryModel = task.Result;
                                        this.nonUserUpdate = true;
                                        UpdateUiWithActiveDirectoryInfo(foundSite, activeDirectoryModel);
                                        foundSite.ActiveDirectory.ForceUpdate();
                                        this.nonUserUpdate = false;
                                    }
                                }
                            });
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }, false);

            // Handled by ActiveDirectoryDeleted, which resets the site's settings without calling
            // the server.
            PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryDeleted 3B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF", this.ActiveDirectoryDeleted, false);

            PublishSubscribeFacade.Instance.Subscribe("PasswordPolicyUpdated 5D464D59-97FC-4E20-A1FC-98E62DAB16E2",
                data =>
                {
                    // Notifications raised by this session are skipped. Its own saves are already
                    // applied from the save result in TryUpdateModelPasswordPolicy.
                    if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        var notification = PasswordPolicyNotification.Parse(data);
                        var site = this.siteCollection.SingleOrDefault(item => item.Id == notification.SiteId);
                        if (site != null)
                        {
                            UserFacade.Instance.GetPasswordPolicy(SiteConverter.Convert(site))
                            .ContinueWith(task =>
                            {
                                Dispatcher.BeginInvoke(() =>
                                {
                                    if (!task.IsFaulted)
                                    {
                                        var passwordPolicy = task.Result;
                                        if (passwordPolicy != null)
                                        {
                                            this.nonUserUpdate = true;
                                            UpdateUiWithPasswordPolicyInfo(site, passwordPolicy);
                                            site.PasswordPolicy.ForceUpdate();
                                            this.nonUserUpdate = false;
                                        }
                                    }
                                });
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                }, false);
        }

        /// <summary>
        /// Copies the listed fields onto the site's existing model instead of replacing it, so the
        /// PropertyChanged subscription made in SiteCollectionOnCollectionChanged stays attached.
        /// ADActionState and IsSCIM are not copied. With null input, only the flag reset, backup
        /// and ForceUpdate run.
        /// </summary>
        private static void UpdateUiWithActiveDirectoryInfo(SiteUiModel site, ActiveDirectoryModel updatedActiveDirectory, bool disableTriggerPropertyChanged = true)
        {
            // The default true suppresses the model's own change triggers during the copy. Callers
            // pass false when nonUserUpdate already guards the writes.
            site.ActiveDirectory.DisableTriggerPropertyChanged = disableTriggerPropertyChanged;
            if (updatedActiveDirectory != null)
            {
                site.ActiveDirectory.Id = updatedActiveDirectory.Id;
                site.ActiveDirectory.Domain = updatedActiveDirectory.Domain;
                site.ActiveDirectory.DomainContainer = updatedActiveDirectory.DomainContainer;
                site.ActiveDirectory.DomainContextType = updatedActiveDirectory.DomainContextType;
                site.ActiveDirectory.Username = updatedActiveDirectory.Username;
                site.ActiveDirectory.Password = updatedActiveDirectory.Password;
                site.ActiveDirectory.RunningUser = updatedActiveDirectory.RunningUser;
                site.ActiveDirectory.EnableInitialSetting = updatedActiveDirectory.EnableInitialSetting;
                site.ActiveDirectory.UseSecureSocketLayer = updatedActiveDirectory.UseSecureSocketLayer;
            }

            site.ActiveDirectory.DisableTriggerPropertyChanged = false;
            site.ActiveDirectory.CreateBackup(); // It's important to backup after that we change the DisableTriggerPropertyChanged value 
            site.ActiveDirectory.ForceUpdate();
        }

        /// <summary>
        /// Copies the rule fields and derives UserBlockingActivated from FailedLoginLimit.
        /// FailedLoginLimit and BlockingPeriod themselves are not copied, because
        /// TryUpdateModelPasswordPolicy rebuilds them from the toggle before each save.
        /// </summary>
        private static void UpdateUiWithPasswordPolicyInfo(SiteUiModel site, PasswordPolicyModel updatedPasswordPolicy, bool disableTriggerPropertyChanged = true)
        {
            site.PasswordPolicy.DisableTriggerPropertyChanged = disableTriggerPropertyChanged;
            if (updatedPasswordPolicy != null)
            {
                site.PasswordPolicy.Id = updatedPasswordPolicy.Id;
                site.PasswordPolicy.TimestampValue = updatedPasswordPolicy.Timestamp;
                site.PasswordPolicy.LowerCaseCharactersRequired = updatedPasswordPolicy.LowerCaseCharactersRequired;
                site.PasswordPolicy.MinimumTotalLength = updatedPasswordPolicy.MinimumTotalLength;
                site.PasswordPolicy.NumericCharactersRequired = updatedPasswordPolicy.NumericCharactersRequired;
                site.PasswordPolicy.RepeatedCharactersAllowed = updatedPasswordPolicy.RepeatedCharactersAllowed;
                site.PasswordPolicy.SequentialCharactersAllowed = updatedPasswordPolicy.SequentialCharactersAllowed;
                site.PasswordPolicy.SpecialCharactersRequired = updatedPasswordPolicy.SpecialCharactersRequired;
                site.PasswordPolicy.UpperCaseCharactersRequired = updatedPasswordPolicy.UpperCaseCharactersRequired;
                site.PasswordPolicy.UserBlockingActivated = updatedPasswordPolicy.FailedLoginLimit != 0;
            }

            site.PasswordPolicy.DisableTriggerPropertyChanged = false;
        }

        /// <summary>
        /// Returns a callback that sets nonUserUpdate to its argument. It is given to
        /// SiteConverter.Project so that method can guard its own writes.
        /// </summary>
        private Action<bool> PreventNonUserUpdateToTriggerAnotherUpdate()
        {
            return (protect) =>
            {
                this.nonUserUpdate = protect;
            };
        }

        /// <summary>
        /// Adding the entry to siteCollection also runs the collection handler, so the entry gets
        /// the same site listeners and directory commands as saved sites.
        /// </summary>
        private void AddEmptySite()
        {
            this.NewSite = new AddSiteUiModel();
            this.NewSite.PropertyChanged += this.NewSiteOnPropertyChanged;
            this.siteCollection.Add(this.NewSite);
        }

        /// <summary>
        /// NewSiteOnPropertyChanged is detached before the call, so edits to the entry no longer
        /// re-query the commands. On success a SiteUiModel is built from the entry, and the
        /// overload of UpdateUiWithSiteInfo swaps it into the list on the UI thread. A faulted add
        /// leaves the list unchanged.
        /// </summary>
        private DelegateCommand<AddSiteUiModel> CreateAddSiteCommand()
        {
            return new DelegateCommand<AddSiteUiModel>(siteToAdd =>
            {
                this.NewSite.PropertyChanged -= this.NewSiteOnPropertyChanged;
                SystemSetupFacade.Instance.AddSite(SiteConverter.Convert(siteToAdd))
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        var addedSite = new SiteUiModel(siteToAdd);
                        Task.Factory.StartNew(() => { this.UpdateUiWithSiteInfo(addedSite, task); });
                    }

                    return;
                })
                .ContinueWith(completed => Dispatcher.BeginInvoke(() => { var newSite = this.NewSite; }));
            }, AddSiteCommandCanExecute);
        }

        /// <summary>
        /// Only Add and Remove are handled, so a Reset or Replace leaves handlers as they were. The
        /// site and both of its sub-models report to the same handler, which tells them apart by
        /// sender type.
        /// </summary>
        private void SiteCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                if (notifyCollectionChangedEventArgs.NewItems != null)
                {
                    foreach (SiteUiModel site in notifyCollectionChangedEventArgs.NewItems.Cast<SiteUiModel>())
                    {
                        site.PropertyChanged += this.SiteOnPropertyChanged;
                        site.ActiveDirectory.PropertyChanged += this.SiteOnPropertyChanged;
                        site.PasswordPolicy.PropertyChanged += this.SiteOnPropertyChanged;
                        // Each site gets its own command instances. Both commands ignore the
                        // site's identity for validation: see
                        // OnValidateActiveDirectoryDomainCommand.
                        site.ValidateActiveDirectoryDomainCommand = new DelegateCommand<SiteUiModel>(this.OnValidateActiveDirectoryDomainCommand);
                        site.CancelActiveDirectoryDomainCommand = new DelegateCommand<SiteUiModel>(this.OnCancelActiveDirectoryDomainCommand);
                    }
                }
            }

            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                if (notifyCollectionChangedEventArgs.OldItems != null)
                {
                    foreach (SiteUiModel site in notifyCollectionChangedEventArgs.OldItems.Cast<SiteUiModel>())
                    {
                        site.PropertyChanged -= this.SiteOnPropertyChanged;
                        site.ActiveDirectory.PropertyChanged -= this.SiteOnPropertyChanged;
                        site.PasswordPolicy.PropertyChanged -= this.SiteOnPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Changes made under nonUserUpdate and "HasErrors" notifications never start a save.
        /// Senders other than a PasswordPolicyModel or a saved SiteUiModel, such as the directory
        /// model, are ignored here.
        /// </summary>
        private void SiteOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (this.nonUserUpdate || propertyChangedEventArgs?.PropertyName == "HasErrors")
            {
                return;
            }

            // A valid password policy edit calls ForcePPUpdate on every listed site, not only on
            // the owner of the policy.
            if (sender is PasswordPolicyModel pp && !pp.HasErrors && !pp.DisableTriggerPropertyChanged)
            {
                foreach (SiteUiModel siteUi in this.sites.Source as ObservableCollection<SiteUiModel>)
                {
                    siteUi.ForcePPUpdate();
                }
            }
            else
            {
                // The unsaved entry is sent by AddSiteCommand only, never as an update.
                if (sender is SiteUiModel siteUiModel && siteUiModel.IsPersisted)
                {
                    switch (propertyChangedEventArgs?.PropertyName)
                    {
                        // Name and Comment edits both send the whole site through
                        // TryUpdateModelSite.
                        case "Name":
                        case "Comment":
                            this.TryUpdateModelSite(siteUiModel);
                            break;
                        case "AD":
                            this.TryUpdateModelAD(siteUiModel);
                            break;
                        case "PP":
                            // A policy that still has errors is not sent.
                            if (!siteUiModel.PasswordPolicy.HasErrors)
                            {
                                // Runs on a pool thread. Concurrent requests wait on the semaphore
                                // inside TryUpdateModelPasswordPolicy.
                                Task.Run(async () =>
                                {
                                    await TryUpdateModelPasswordPolicy(siteUiModel);
                                });
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The parameter is not used. ForceADUpdate is called on every listed site.
        /// </summary>
        private void OnValidateActiveDirectoryDomainCommand(SiteUiModel siteUiModel)
        {
            foreach (SiteUiModel siteUi in this.sites.Source as ObservableCollection<SiteUiModel>)
            {
                siteUi.ForceADUpdate();
            }
        }

        /// <summary>
        /// After the backup is restored, the model is copied onto itself with false. This takes a
        /// new backup of the restored values and calls ForceUpdate so bindings show them.
        /// </summary>
        private void OnCancelActiveDirectoryDomainCommand(SiteUiModel siteUiModel)
        {
            Dispatcher.BeginInvoke(() =>
            {
                siteUiModel.ActiveDirectory.RestoreBackup();
                UpdateUiWithActiveDirectoryInfo(siteUiModel, siteUiModel.ActiveDirectory, false);
                return;
            });
        }

        /// <summary>
        /// All field assignments happen before the Add, while no handlers are attached yet, so they
        /// cannot start a save. The Add then wires the site, and MoveCurrentTo selects it in the
        /// view.
        /// </summary>
        private void UpdateUiWithSiteInfo(SiteUiModel addedSite, Task<SiteModel> task)
        {
            Dispatcher.BeginInvoke(() =>
            {
                this.siteCollection.Remove(this.NewSite);
                this.NewSite = null;
                addedSite.Id = task.Result.Id;
                addedSite.Name = task.Result.Name;
                addedSite.Comment = task.Result.Comment;
                addedSite.ServerUiEndpoint = ServerEndpointConverter.Convert(task.Result.ServerEndpoint);
                // Passes the server timestamp into the UI model through its own Refresh method.
                addedSite.Refresh(task.Result.Timestamp);
                this.siteCollection.Add(addedSite);
                this.sites.View.MoveCurrentTo(addedSite);
            });
        }

        /// <summary>
        /// Makes the cancelled entry current again, ends its editing state and re-queries both
        /// commands so the buttons update.
        /// </summary>
        private DelegateCommand<AddSiteUiModel> CreateCancelEditCommand()
        {
            return new DelegateCommand<AddSiteUiModel>(selectedSite =>
                                       {
                                           this.sites.View.MoveCurrentTo(selectedSite);
                                           selectedSite.IsEditing = false;
                                           this.AddSiteCommand.RaiseCanExecuteChanged();
                                           this.CancelEditCommand.RaiseCanExecuteChanged();
                                       });
        }

        /// <summary>
        /// Any change to the unsaved entry re-queries both commands so button states follow its
        /// contents.
        /// </summary>
        private void NewSiteOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.AddSiteCommand != null)
            {
                this.AddSiteCommand.RaiseCanExecuteChanged();
            }

            if (this.CancelEditCommand != null)
            {
                this.CancelEditCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// No fetch is made. The site's settings are overwritten with a fresh model whose
        /// DomainContextType is Machine, under the guard, and ForceUpdate then refreshes bindings.
        /// This also takes a new backup, so a later cancel restores the empty settings.
        /// </summary>
        private void ActiveDirectoryDeleted(NotificationData obj)
        {
            var notification = ActiveDirectoryNotification.Parse(obj);
            var foundSite = this.siteCollection.SingleOrDefault(site => site.Id == notification.SiteId);
            if (foundSite != null)
            {
                this.nonUserUpdate = true;
                UpdateUiWithActiveDirectoryInfo(foundSite, new ActiveDirectoryModel { DomainContextType = ActiveDirectoryDomainContextTypeModel.Machine });
                foundSite.ActiveDirectory.ForceUpdate();
                this.nonUserUpdate = false;
            }
        }
    }
}
