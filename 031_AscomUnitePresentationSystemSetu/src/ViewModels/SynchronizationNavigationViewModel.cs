/*
 * Drives the synchronization wizard for the currently selected module. It decides, from the
 * module's capability, its state and its faults, which status text to show and whether the step
 * region is visible, and when sync data exists it navigates the step region to the first kind that
 * has pending items. A module change, from the initial payload or from ModuleSelectedEvent, runs
 * RefreshModule, which loads the capability and then calls RefreshStatus; SyncStepDoneEvent and
 * server notifications about this module's state or faults call RefreshStatus again. Steps is a
 * fixed, ordered list of four kinds with dividers between them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.ModelObjects;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Presentation.SystemSetup.Resources;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SynchronizationNavigationViewModel
        : NavigationViewModel, INavigationAware
    {
        private const string SynchronizationStepRegion = "SynchronizationStepRegion";
        private const string SynchronizeUsersNavigateUrl = "SynchronizeUsers";
        private const string SynchronizeBroadcastMessagingGroupsNavigateUrl = "SynchronizeBroadcastMessagingGroups";
        private const string SynchronizeMulticastMessagingGroupsNavigateUrl = "SynchronizeMulticastMessagingGroups";
        private const string SynchronizeSequentialMessagingGroupsNavigateUrl = "SynchronizeSequentialMessagingGroups";

        /// <summary>
        /// Fixed order: User, divider, Broadcast, divider, Multicast, divider, Sequential. The
        /// index arithmetic in UpdateCompleteness and UpdateDividers relies on this order.
        /// </summary>
        private readonly ObservableCollection<SynchronizationStep> stepCollection;
        private readonly CollectionViewSource steps = new CollectionViewSource();
        private bool showStepsRegion;
        private string synchronizationStatus;
        private ModuleModel module;
        private CapabilityModel capability;

        [ImportingConstructor]
        public SynchronizationNavigationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastModuleSelectedEvent lastModuleSelectedEvent)
            : base(eventAggregator, regionManager)
        {
            stepCollection = new ObservableCollection<SynchronizationStep>(new[]
            {
                new SynchronizationStep { Kind = ModuleSynchronizationKindModel.User, NavigateUrl = SynchronizeUsersNavigateUrl },
                new DividerSynchronizationStep { IsVisible = true },
                new SynchronizationStep { Kind = ModuleSynchronizationKindModel.BroadcastMessagingGroup, NavigateUrl = SynchronizeBroadcastMessagingGroupsNavigateUrl },
                new DividerSynchronizationStep { IsVisible = true },
                new SynchronizationStep { Kind = ModuleSynchronizationKindModel.MulticastMessagingGroup, NavigateUrl = SynchronizeMulticastMessagingGroupsNavigateUrl },
                new DividerSynchronizationStep { IsVisible = true },
                new SynchronizationStep { Kind = ModuleSynchronizationKindModel.SequentialMessagingGroup, NavigateUrl = SynchronizeSequentialMessagingGroupsNavigateUrl }
            });
            steps.Source = stepCollection;
            // Starts with no current step, so the first Navigate does not find a current step of
            // the target kind and skip the navigation.
            steps.View.MoveCurrentTo(null);
            RefreshModule(lastModuleSelectedEvent.Payload);
            eventAggregator.GetEvent<ModuleSelectedEvent>().Subscribe(RefreshModule);
            eventAggregator.GetEvent<SyncStepDoneEvent>().Subscribe(RefreshStatus);
            PublishSubscribeFacade.Instance.Subscribe("ModuleStateUpdated E635BD46-A830-4786-8F89-4E222F94962F", data =>
            {
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    ModuleNotification notification = ModuleNotification.Parse(data);
                    // Notifications for other modules, or ones without a state, are ignored. For
                    // the current module, the module is fetched again because RefreshStatus reads
                    // module.State.
                    if (module == null || module.Id != notification.ModuleId || !notification.ModuleState.HasValue)
                    {
                        return;
                    }

                    // A faulted fetch keeps the old module and shows no new status.
                    SystemSetupFacade.Instance.GetModule(module.Id, module.Site).ContinueWith(task =>
                    {
                        Facades.Dispatcher.BeginInvoke(() =>
                        {
                            if (!task.IsFaulted)
                            {
                                module = task.Result;
                                RefreshStatus(0);
                            }
                        });
                    });

                });
            }, false);

            PublishSubscribeFacade.Instance.Subscribe("ModuleFaultAdded 6A1DBD65-69EE-44D0-A7DB-755F7D68BC1B", data =>
            {
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    ModuleFaultNotification notification = ModuleFaultNotification.Parse(data);
                    // Any added or deleted fault for the current module re-runs RefreshStatus,
                    // which fetches the fault list again when the module is stopped or faulted.
                    if (module == null || module.Id != notification.ModuleId)
                        return;

                    RefreshStatus(0);
                });
            }, false);

            PublishSubscribeFacade.Instance.Subscribe("ModuleFaultsDeleted 8026A814-ADDF-40F1-A737-2C119266F906", data =>
            {
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    ModuleFaultNotification notification = ModuleFaultNotification.Parse(data);
                    if (module == null || module.Id != notification.ModuleId)
                        return;

                    RefreshStatus(0);
                });
            }, false);
        }

        public CollectionViewSource Steps { get { return steps; } }

        public bool ShowStepsRegion
        {
            get
            {
                return showStepsRegion;
            }
            set
            {
                showStepsRegion = value;
                OnPropertyChanged(() => ShowStepsRegion);
            }
        }

        public string SynchronizationStatus
        {
            get { return synchronizationStatus; }
            set { synchronizationStatus = value; OnPropertyChanged(() => SynchronizationStatus); }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsNavigationTarget(navigationContext);
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Matches only the exact relative Uri "SynchronizationNavigation".
            return navigationContext.Uri.OriginalString == "SynchronizationNavigation";
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Clearing capability first means a RefreshStatus that runs before the fetch completes
        /// reports "not supported" rather than using the previous module's capability. The
        /// continuation runs on the captured synchronization context, so this must be called on a
        /// thread that has one; TaskScheduler.FromCurrentSynchronizationContext throws otherwise.
        /// </summary>
        public void RefreshModule(ModuleModel obj)
        {
            module = obj;
            capability = null;

            if (module != null)
            {
                SystemSetupFacade.Instance.GetCapability(module).ContinueWith(task =>
                {
                    capability = task.Result;
                    RefreshStatus(0);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                RefreshStatus(0);
            }
        }

        /// <summary>
        /// The int argument is ignored; it lets the method serve as the SyncStepDoneEvent handler.
        /// The status is cleared first, so a null module, or a state not handled below, leaves it
        /// empty.
        /// </summary>
        public void RefreshStatus(int dummy)
        {
            SynchronizationStatus = String.Empty;
            if (module == null)
            {
                return;
            }

            // Treated as unsupported when the capability or its Api is missing, or when the User,
            // Licensing and SourceTopology lists are all null or empty; one non-empty list is
            // enough to continue.
            if (capability == null || capability.Api == null || ((capability.Api.User == null || !capability.Api.User.Any()) && (capability.Api.Licensing == null || !capability.Api.Licensing.Any()) && (capability.Api.SourceTopology == null || !capability.Api.SourceTopology.Any())))
            {
                ShowStepsRegion = false;
                steps.View.MoveCurrentTo(null);
                SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_NotSupported;
                return;
            }

            switch (module.State)
            {
                case ModuleStateKind.Initializing:
                    ShowStepsRegion = false;
                    steps.View.MoveCurrentTo(null);
                    SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_InitializingSynchronization;
                    break;
                case ModuleStateKind.Synchronizing:
                    ShowStepsRegion = false;
                    steps.View.MoveCurrentTo(null);
                    SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_SynchronizationInProgress;
                    break;
                case ModuleStateKind.Stopped:
                // Stopped hides the steps at once, while Faulted keeps them until the faults are
                // known. Any fault shows "failed"; no faults go on to the sync status. A faulted
                // fault fetch leaves the status empty.
                case ModuleStateKind.Faulted:
                    {
                        // Refresh faults from the server
                        if (module.State == ModuleStateKind.Stopped)
                        {
                            ShowStepsRegion = false;
                        }

                        SystemSetupFacade.Instance.GetModuleFaults(module).ContinueWith(task =>
                        {
                            if (task.IsCompleted && !task.IsFaulted)
                            {
                                if (task.Result.Any())
                                {
                                    ShowStepsRegion = false;
                                    steps.View.MoveCurrentTo(null);
                                    SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_SynchronizationFailed;
                                }
                                else
                                {
                                    SetupUniteCmNavigation();
                                }
                            }
                        }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the first kind with pending items in the fixed order User, Broadcast, Multicast,
        /// Sequential. For example, counts of 0 users and 3 broadcast groups navigate to the
        /// Broadcast step; all counts at zero hide the steps and report that no data is available.
        /// </summary>
        private void SetupUniteCmNavigation()
        {
            SynchronizationFacade.Instance.GetSyncStatusByModule(module.Id).ContinueWith(task =>
            {
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    // A failed status fetch leaves the status and steps as they were.
                    if (task.IsFaulted || task.IsCanceled)
                    {
                        return;
                    }

                    var syncStatus = task.Result;
                    if (syncStatus.SyncUserCount > 0)
                    {
                        Navigate(ModuleSynchronizationKindModel.User);
                    }
                    else if (syncStatus.SyncBroadcastMessagingGroupCount > 0)
                    {
                        Navigate(ModuleSynchronizationKindModel.BroadcastMessagingGroup);
                    }
                    else if (syncStatus.SyncMulticastMessagingGroupCount > 0)
                    {
                        Navigate(ModuleSynchronizationKindModel.MulticastMessagingGroup);
                    }
                    else if (syncStatus.SyncSequentialMessagingGroupCount > 0)
                    {
                        Navigate(ModuleSynchronizationKindModel.SequentialMessagingGroup);
                    }
                    else
                    {
                        steps.View.MoveCurrentTo(null);
                        ShowStepsRegion = false;
                        SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_NoSynchronizationDataAvailable;
                    }
                });
            });
        }

        /// <summary>
        /// Shows the step region before navigating, even when the method then returns early.
        /// </summary>
        private void Navigate(ModuleSynchronizationKindModel kind)
        {

            if (!ShowStepsRegion)
            {
                ShowStepsRegion = true;
            }

            var currentSyncStep = steps.View.CurrentItem as SynchronizationStep;
            var newSyncStep = stepCollection.SingleOrDefault(item => item.Kind == kind);
            // An unknown kind, or the step that is already current, is a no-op, so repeated status
            // refreshes do not navigate again to the same view.
            if (newSyncStep == null || (currentSyncStep != null && kind == currentSyncStep.Kind))
            {
                return;
            }

            UpdateDividers(newSyncStep);
            UpdateCompleteness(newSyncStep);
            steps.View.MoveCurrentTo(newSyncStep);
            // Navigation of the step region happens only after the dividers, completeness and
            // current item are updated.
            Navigate(SynchronizationStepRegion, new Uri(newSyncStep.NavigateUrl, UriKind.Relative));
        }

        /// <summary>
        /// Marks every entry before the new step, dividers included, as completed, and the step
        /// itself and all later entries as not completed. For example, Multicast at index 4
        /// completes indices 0 to 3 and clears 4 to 6.
        /// </summary>
        private void UpdateCompleteness(SynchronizationStep newStep)
        {
            var currentStep = stepCollection.SingleOrDefault(item => item.Kind == newStep.Kind);
            if (currentStep == null)
            {
                return;
            }

            var index = stepCollection.IndexOf(currentStep);
            UpdateCompleteness(stepCollection.Take(index), true);
            UpdateCompleteness(stepCollection.Skip(index), false);
        }

        private void UpdateCompleteness(IEnumerable<SynchronizationStep> synchronizationSteps, bool value)
        {
            foreach (var synchronizationStep in synchronizationSteps)
            {
                synchronizationStep.IsCompleted = value;
            }
        }

        /// <summary>
        /// Resets all dividers to visible, then hides the ones directly next to the new step. For
        /// example, Broadcast at index 2 hides the dividers at 1 and 3 and keeps 5 visible; User at
        /// index 0 has no previous entry, so only index 1 is hidden. OfType removes the null
        /// neighbours and any neighbour that is not a divider.
        /// </summary>
        private void UpdateDividers(SynchronizationStep newStep)
        {
            foreach (var divider in stepCollection.OfType<DividerSynchronizationStep>())
            {
                divider.IsVisible = true;
            }

            var newStepIndex = stepCollection.IndexOf(newStep);
            var previousStep = newStepIndex > 0 ? stepCollection.ElementAt(newStepIndex - 1) : null;
            var nextStep = newStepIndex < stepCollection.Count - 1 ? stepCollection.ElementAt(newStepIndex + 1) : null;
            foreach (var divider in new[] { previousStep, nextStep }.OfType<DividerSynchronizationStep>())
            {
                divider.IsVisible = false;
            }
        }
    }
}
