/*
 * Shows the sequential messaging groups still waiting to be synchronized for the selected module
 * as a paged, sortable search list, and lets the user import the selected groups, then their
 * members, delete a member whose import failed, or delete groups in UCM. MemberImport switches
 * between group mode and member mode. UpdateMemberImport sets it from a server query, Search
 * passes its negation, and it decides which import command is enabled. Each import command
 * snapshots the selection, imports items one at a time on a background task and stops at the first
 * failure. After a full success it recomputes the mode and searches again, then always resets
 * IsImporting. Delete notifications from the publish-subscribe facade and the import and delete
 * continuations all remove items from the same two collections under deleteLockObject. Service
 * faults go through ServiceFaultInfoHandler, and its change event re-queries the command states.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization
{
    #region NamespacesUsings

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Resources;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using Ascom.Unite.Presentation.Common;
    using Ascom.Unite.Presentation.Common.CompositeEvents;
    using Ascom.Unite.Presentation.Common.ViewModels;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    using global::Prism.Commands;
    using global::Prism.Events;
    using global::Prism.Regions;


    using global::System.ComponentModel.Composition;

    using Ascom.Unite.Presentation.Extensions;

    #endregion

    /// <summary>
    /// Export with the Shared creation policy makes MEF hand one instance to every importer, so the
    /// subscriptions made in the constructor exist once per container rather than once per view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SynchronizeSequentialMessagingGroupsViewModel :
        SearchViewModel<SyncSequentialMessagingGroupModel, InvalidPagingServiceFault>,
        INotifyServiceFaultInfo,
        INavigationAware
    {
        #region PrivateFields

        /// <summary>
        /// Used to subscribe to module selection and system setup navigation, and to publish
        /// SyncStepDoneEvent once the module has no groups left.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// The list bound to the view. Refresh replaces its contents, and delete notifications,
        /// successful imports and completed deletes remove items from it. Its sort descriptions
        /// drive the server ordering through OnRefresh.
        /// </summary>
        private readonly SortableCollectionView<SyncSequentialMessagingGroupUiModel> syncSequentialMessagingGroups = new SortableCollectionView<SyncSequentialMessagingGroupUiModel>();

        /// <summary>
        /// Module whose groups are listed. Null means nothing is loaded, and the notification
        /// handlers then ignore every message. Search and UpdateMemberImport read its Id.
        /// </summary>
        private ModuleModel selectedModule;
        /// <summary>
        /// Member whose import failed most recently. It is the target of
        /// DeleteMessagingGroupMemberCommand and is cleared by ClearFaults.
        /// </summary>
        private SyncSequentialMessagingGroupMemberModel faultedSyncSequentialMessagingGroupMember;
        private bool selectAll;
        /// <summary>
        /// Count checked by OkToDeleteInUCM and recomputed after each completed group deletion.
        /// </summary>
        private int selectedCount;
        /// <summary>
        /// Backing field for IsImporting, which disables all three import and delete commands while
        /// work is running.
        /// </summary>
        private bool isImporting;
        /// <summary>
        /// Backing field for MemberImport: false means groups themselves are imported, true means
        /// the members of already imported groups are.
        /// </summary>
        private bool memberImport;
        /// <summary>
        /// Selection supplied by the view through the property setter. Notifications, member
        /// deletions and group deletions remove entries from it.
        /// </summary>
        private ICollection<SyncSequentialMessagingGroupUiModel> selectedSyncSequentialMessagingGroups;

        /// <summary>
        /// Source of the localized format strings used for import error messages.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Serializes removals from the list and the selection between the facade's notification
        /// callbacks, the import continuations and the member delete continuation.
        /// </summary>
        private readonly object deleteLockObject = new object();

        #endregion

        /// <summary>
        /// MEF entry point: passes the batch sizes 10, 20, 50 and 100 and default index 3 to the
        /// full constructor.
        /// </summary>
        [ImportingConstructor]
        public SynchronizeSequentialMessagingGroupsViewModel(
            IEventAggregator eventAggregator,
            LastModuleSelectedEvent lastModuleSelectedEvent)
            : this(eventAggregator, lastModuleSelectedEvent, new[] { 10, 20, 50, 100 }, 3)
        {
        }

        /// <summary>
        /// Wires subscriptions, fault handling, sorting, push notifications and commands, then
        /// loads the module that was selected last.
        /// </summary>
        public SynchronizeSequentialMessagingGroupsViewModel(
            IEventAggregator eventAggregator,
            LastModuleSelectedEvent lastModuleSelectedEvent,
            IEnumerable<int> batches,
            int defaultIndex)
            : base(batches, defaultIndex)
        {
            this.eventAggregator = eventAggregator;

            // Both handlers are marshalled to the UI thread because they touch bound collections
            // and command states.
            this.eventAggregator.GetEvent<ModuleSelectedEvent>().Subscribe(this.OnModuleSelected, ThreadOption.UIThread);
            this.eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(this.OnSystemSetupNavigation, ThreadOption.UIThread);

            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
            // HasFaults is computed from the handler, so its change is raised by hand here, and
            // the commands are re-queried whenever faults are added or removed.
            this.ServiceFaultInfoHandler.FaultsChanged += (sender, args) =>
                {
                    this.OnPropertyChanged(() => this.HasFaults);
                    this.ImportMessagingGroupsCommand.RaiseCanExecuteChanged();
                    this.ImportMessagingGroupMembersCommand.RaiseCanExecuteChanged();
                    this.DeleteMessagingGroupMemberCommand.RaiseCanExecuteChanged();
                };

            // Initial server ordering, matching the Name ascending sort description added next.
            this.OrderBy = "orderby:name";
            this.syncSequentialMessagingGroups.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // Turns a column sort in the view into the server order string, then searches again.
            // Only a single sort on Name or CallId is translated; any other sort keeps the
            // previous OrderBy. Example: sorting CallId descending gives "orderby|desc: CallId",
            // with a space after the colon from the interpolation.
            this.syncSequentialMessagingGroups.OnRefresh += (o, eventArgs) =>
                {
                    if (this.syncSequentialMessagingGroups.SortDescriptions.Count == 1)
                    {
                        var sortDescription = this.syncSequentialMessagingGroups.SortDescriptions.First();
                        bool isSortedDescending = sortDescription.Direction == ListSortDirection.Descending;
                        string propertyNameToSort = sortDescription.PropertyName is nameof(SyncSequentialMessagingGroupUiModel.Name) ||
                                                    sortDescription.PropertyName is nameof(SyncSequentialMessagingGroupUiModel.CallId) ? sortDescription.PropertyName : null;

                        if (!string.IsNullOrEmpty(propertyNameToSort))
                        {
                            var sortOrderString = isSortedDescending ? "orderby|desc:" : "orderby:";
                            this.OrderBy = $"{sortOrderString} {propertyNameToSort}";
                        }
                    }

                    // The search runs even when OrderBy was not changed, so every refresh of the
                    // view reloads from the server.
                    this.ReSearchCommand.Execute();
                };

            // Handles a server notice that a group was deleted. The notice is ignored unless it
            // concerns the module currently shown. The group is removed from both the list and the
            // selection, and only an emptied list leads on to the sync status check.
            PublishSubscribeFacade.Instance.Subscribe("SyncSequentialMessagingGroupDeleted 14481F16-15AB-44EE-9488-02BFEA7367E8", data =>
                {
                    lock (this.deleteLockObject)
                    {
                        SyncMessagingGroupNotification notification = SyncMessagingGroupNotification.Parse(data);
                        if (this.selectedModule == null ||
                            this.selectedModule.Id != notification.ModuleId)
                        {
                            return;
                        }

                        // The group may already have been removed locally by an import or a
                        // delete, so the lookup can find nothing.
                        var itemToRemove = this.syncSequentialMessagingGroups.FirstOrDefault(item => item.Id == notification.SequentialMessagingGroupId);
                        this.syncSequentialMessagingGroups.Remove(itemToRemove);

                        var selectedGroupToRemove = this.selectedSyncSequentialMessagingGroups.FirstOrDefault(item => item.Id == notification.SequentialMessagingGroupId);
                        this.selectedSyncSequentialMessagingGroups.Remove(selectedGroupToRemove);

                        if (this.syncSequentialMessagingGroups.Any())
                        {
                            return;
                        }
                    }

                    // Reached only after the list became empty, outside the lock. The list holds
                    // one loaded page, so the server's remaining group count decides whether the
                    // groups step is finished.
                    SynchronizationFacade.Instance.GetSyncStatusByModule(this.selectedModule.Id).ContinueWith(task =>
                    {
                        if (task.Result.SyncSequentialMessagingGroupCount == 0)
                        {
                            // The continuation runs off the UI thread, so the step event is
                            // published through the dispatcher.
                            Dispatcher.BeginInvoke(() =>
                            {
                                this.eventAggregator.GetEvent<SyncStepDoneEvent>().Publish(SyncSteps.MessagingGroupsSynced);
                            });
                        }
                    });
                });

            // Handles a server notice that a member was deleted. It removes the member from its
            // group's member list, but only when the notice is for the current module and that
            // group is in the loaded list.
            PublishSubscribeFacade.Instance.Subscribe("SyncSequentialMessagingGroupMemberDeleted B7AC8F6F-F117-455D-A889-766555AD0150", data =>
                {
                    lock (this.deleteLockObject)
                    {
                        SyncMessagingGroupNotification notification = SyncMessagingGroupNotification.Parse(data);
                        if (this.selectedModule == null ||
                            this.selectedModule.Id != notification.ModuleId)
                        {
                            return;
                        }

                        var syncSequentialMessagingGroup = this.syncSequentialMessagingGroups.FirstOrDefault(item => item.Id == notification.SequentialMessagingGroupId);
                        if (syncSequentialMessagingGroup == null)
                        {
                            return;
                        }

                        var itemToRemove = syncSequentialMessagingGroup.MessagingGroupMembers.FirstOrDefault(item => item.Id == notification.SequentialMessagingGroupMemberId);
                        syncSequentialMessagingGroup.MessagingGroupMembers.Remove(itemToRemove);
                    }
                });

            //Import all selected groups
            this.ImportMessagingGroupsCommand = new DelegateCommand(
                () =>
                    {
                        // The command is enabled only in group mode, with a non-empty selection
                        // and no work running. Setting IsImporting first disables all three
                        // commands until the final continuation clears it.
                        this.IsImporting = true;

                        // The selection is copied on the UI thread as Id, Description and CallId,
                        // so the background loop never enumerates the collection that
                        // notifications and deletes modify.
                        var syncSequentialMessagingGroupsToImport = this
                            .SelectedSyncSequentialMessagingGroups
                            .Select(item => new Tuple<int, string, string>(item.Id, item.Description, item.CallId))
                            .ToList();

                        // Imports one group at a time: waiting on each continuation before the
                        // next import starts keeps the calls sequential, and the loop returns
                        // false at the first faulted import, leaving the rest of the snapshot
                        // untouched.
                        Task.Factory.StartNew(() =>
                            {
                                foreach (var syncSequentialMessagingGroup in syncSequentialMessagingGroupsToImport)
                                {
                                    // A group with a blank description is imported under the name
                                    // "S " followed by its CallId; for example, CallId 4711
                                    // becomes "S 4711". Any other group is imported as is. Both
                                    // calls report errors through
                                    // HandleImportMessagingGroupException.
                                    var task = string.IsNullOrWhiteSpace(syncSequentialMessagingGroup.Item2)
                                                   ? SynchronizationFacade.Instance.ImportSequentialMessagingGroupWithGivenName(
                                                       syncSequentialMessagingGroup.Item1, 
                                                       "S " + syncSequentialMessagingGroup.Item3, 
                                                       this.HandleImportMessagingGroupException)
                                                   : SynchronizationFacade.Instance.ImportSequentialMessagingGroup(
                                                       syncSequentialMessagingGroup.Item1, 
                                                       this.HandleImportMessagingGroupException);

                                    task
                                        .ContinueWith(innerTask =>
                                        {
                                            // A failed group stays in the list, so its error
                                            // message can be seen next to it.
                                            if (innerTask.IsFaulted)
                                            {
                                                return;
                                            }

                                            // A successful import removes the group from the list
                                            // on the UI thread and clears any fault message left
                                            // by an earlier attempt.
                                            Dispatcher.BeginInvoke(() =>
                                                {
                                                    lock (this.deleteLockObject)
                                                    {
                                                        var itemToRemove = this.syncSequentialMessagingGroups.FirstOrDefault(item => item.Id == syncSequentialMessagingGroup.Item1);
                                                        this.syncSequentialMessagingGroups.Remove(itemToRemove);
                                                    }

                                                    if (this.ServiceFaultInfoHandler.HasFaults)
                                                    {
                                                        this.ServiceFaultInfoHandler.RemoveAllFaults();
                                                    }
                                                });
                                        })
                                        .Wait();

                                    // The loop stops here, so later groups are not tried after a
                                    // failure.
                                    if (task.IsFaulted)
                                    {
                                        return false;
                                    }
                                }

                                return true;
                            })
                            .ContinueWith(removed =>
                                {
                                    // Only a run with no failure re-checks the mode and then
                                    // searches. If the last groups were imported, the mode query
                                    // finds no groups and switches to member mode, and the
                                    // following search reloads the list in that mode.
                                    if (removed.Result)
                                    {
                                        Dispatcher.BeginInvoke(
                                            () => { this.UpdateMemberImport().ContinueWith(task => Dispatcher.BeginInvoke(() => { this.SearchCommand.Execute(); })); });
                                    }
                                })
                            .ContinueWith(completed =>
                                {
                                    // A ContinueWith with default options runs however the
                                    // previous task ended, so IsImporting is reset and
                                    // NotifySyncDone is called after every run.
                                    Dispatcher.BeginInvoke(() =>
                                        {
                                            this.IsImporting = false;
                                            SynchronizationFacade.Instance.NotifySyncDone();
                                        });
                                });
                    },
                () => !this.IsImporting && !this.MemberImport && this.SelectedSyncSequentialMessagingGroups != null && this.SelectedSyncSequentialMessagingGroups.Any());

            //Import all selected group members
            this.ImportMessagingGroupMembersCommand = new DelegateCommand(
                () =>
                    {
                        // The command is enabled only in member mode, with a non-empty selection
                        // and no work running.
                        this.IsImporting = true;

                        // Flattens the selection into one entry per member: group Id, group
                        // Description, group CallId, member Id and member CallId. Example: two
                        // selected groups with 3 and 2 members yield 5 entries, imported in that
                        // order.
                        var syncSequentialMessagingGroupMembers = this
                            .SelectedSyncSequentialMessagingGroups
                            .SelectMany(group => group.MessagingGroupMembers.Select(item => new Tuple<int, string, string, int, string>(group.Id, group.Description, group.CallId, item.Id, item.CallId)))
                            .ToList();

                        Task.Factory.StartNew(() =>
                            {
                                foreach (var syncSequentialMessagingGroupMember in syncSequentialMessagingGroupMembers)
                                {
                                    // The error callback picks a localized format by fault type,
                                    // falling back to a generic one, and always returns true after
                                    // queuing the fault display.
                                    var importTask = SynchronizationFacade.Instance.ImportSequentialMessagingGroupMember(
                                        syncSequentialMessagingGroupMember.Item4,
                                        exception =>
                                            {
                                                string format;
                                                if (exception is FaultException<MessagingGroupMemberNotFoundServiceFault>)
                                                {
                                                    format = this.resourceManager.GetStringSafe("Infrastructure_Synchronize_Sequential_MemberNotFound");
                                                }
                                                else if (exception is FaultException<MessagingGroupNotFoundServiceFault>)
                                                {
                                                    format = this.resourceManager.GetStringSafe("Infrastructure_Synchronize_Sequential_GroupNotFound");
                                                }
                                                else if (exception is FaultException<MessagingGroupMaxNoOfMembersServiceFault>)
                                                {
                                                    format = this.resourceManager.GetStringSafe("Infrastructure_Synchronize_Sequential_MaxNumberMembers");
                                                }
                                                else
                                                {
                                                    format = this.resourceManager.GetStringSafe("Infrastructure_Synchronize_Sequential_Generic");
                                                }

                                                // Each format receives the member CallId as argument
                                                // 0 and the group CallId as argument 1.
                                                var message = string.Format(CultureInfo.CurrentUICulture, format, syncSequentialMessagingGroupMember.Item5, syncSequentialMessagingGroupMember.Item3);
                                                // The group and the failing member are looked up on
                                                // the background thread; only the UI updates are
                                                // sent to the dispatcher.
                                                var syncSequentialMessagingGroup = this.syncSequentialMessagingGroups.FirstOrDefault(item => item.Id == syncSequentialMessagingGroupMember.Item1);

                                                var faulted = syncSequentialMessagingGroup != null ? syncSequentialMessagingGroup.MessagingGroupMembers.FirstOrDefault(item => item.Id == syncSequentialMessagingGroupMember.Item4) : null;

                                                Dispatcher.BeginInvoke(() =>
                                                    {
                                                        // Marks the group as faulted and records the member.
                                                        // This enables DeleteMessagingGroupMemberCommand,
                                                        // because HasFaults and
                                                        // FaultedSyncSequentialMessagingGroupMember are now
                                                        // both set.
                                                        this.ServiceFaultInfoHandler.AddFault("ImportMessagingGroupMemberFault", new ServiceFaultInfo(ServiceFaultKind.Error, message));
                                                        if (syncSequentialMessagingGroup != null)
                                                        {
                                                            syncSequentialMessagingGroup.Faulted = true;
                                                        }

                                                        this.FaultedSyncSequentialMessagingGroupMember = faulted;
                                                    });

                                                return true;
                                            });

                                    // Waiting on an empty continuation blocks until the import
                                    // ends without rethrowing its fault, which waiting on the
                                    // import task itself would do as an AggregateException.
                                    importTask.ContinueWith(completed => {}).Wait();

                                    // Stops at the first failing member, so the user can delete it
                                    // and resume.
                                    if (importTask.IsFaulted)
                                    {
                                        return false;
                                    }
                                }

                                return true;
                            })
                            .ContinueWith(removed =>
                                {
                                    // Same follow-up as the group import: after a full success,
                                    // the mode is recomputed and the list is searched again.
                                    if (removed.Result)
                                    {
                                        Dispatcher.BeginInvoke(
                                            () => { this.UpdateMemberImport().ContinueWith(task => Dispatcher.BeginInvoke(() => { this.SearchCommand.Execute(); })); });
                                    }
                                })
                            .ContinueWith(completed =>
                                {
                                    // Runs after both outcomes, so the busy flag is cleared even
                                    // after a failure.
                                    Dispatcher.BeginInvoke(() =>
                                        {
                                            this.IsImporting = false;
                                            SynchronizationFacade.Instance.NotifySyncDone();
                                        });
                                });
                    },
                () => !this.IsImporting && this.MemberImport && this.SelectedSyncSequentialMessagingGroups != null && this.SelectedSyncSequentialMessagingGroups.Any());

            this.DeleteMessagingGroupMemberCommand = new DelegateCommand(
                () =>
                {
                    // Deletes the member whose import failed and then resumes the member import.
                    // It is enabled only in member mode, with a recorded fault and member and no
                    // work running.
                    this.IsImporting = true;

                    // Computed before the delete, from the loaded list: true when the faulted
                    // member's group has exactly one member. If the group is not in the list, the
                    // null-conditional yields null, which is not equal to 1, so the result is
                    // false.
                    var isLastMember = this.syncSequentialMessagingGroups.FirstOrDefault(item => item.Id == this.FaultedSyncSequentialMessagingGroupMember.SyncSequentialMessagingGroupId)?.MessagingGroupMembers.Count == 1;

                    // The continuation is given the scheduler of the calling context, which is the
                    // UI thread when the command runs from the view, so the selection and faults
                    // are changed there.
                    SynchronizationFacade.Instance.DeleteSequentialMessagingGroupMember(this.FaultedSyncSequentialMessagingGroupMember.Id)
                        .ContinueWith(
                            task =>
                            {
                                // A failed delete keeps the fault on display; the next
                                // continuation still clears IsImporting.
                                if (task.IsFaulted)
                                {
                                    return false;
                                }

                                lock (this.deleteLockObject)
                                {
                                    // The member is removed from the selected group so that the
                                    // resumed import does not try it again.
                                    var itemToRemove = this.selectedSyncSequentialMessagingGroups.FirstOrDefault(item => item.Id == this.FaultedSyncSequentialMessagingGroupMember.SyncSequentialMessagingGroupId)
                                                  ?.MessagingGroupMembers.FirstOrDefault(item => item.Id == this.FaultedSyncSequentialMessagingGroupMember.Id);
                                    var syncGroup = this.selectedSyncSequentialMessagingGroups.FirstOrDefault(item => item.Id == this.FaultedSyncSequentialMessagingGroupMember.SyncSequentialMessagingGroupId);

                                    syncGroup?.MessagingGroupMembers.Remove(itemToRemove);

                                    // A group that has lost its only member is dropped from the
                                    // selection, so the resumed import has no empty group in it.
                                    if (isLastMember)
                                    {
                                        this.selectedSyncSequentialMessagingGroups.Remove(syncGroup);
                                    }
                                }

                                this.ClearFaults();
                                return true;
                            },
                            TaskScheduler.FromCurrentSynchronizationContext())
                        .ContinueWith(
                            completed => Dispatcher.BeginInvoke(() =>
                                {
                                    this.IsImporting = false;

                                    // IsImporting is cleared before CanExecute is checked, since
                                    // that check requires it to be false. A successful delete then
                                    // restarts the import for the members still selected.
                                    if (completed.Result)
                                    {
                                        if (this.ImportMessagingGroupMembersCommand.CanExecute())
                                        {
                                            this.ImportMessagingGroupMembersCommand.Execute();
                                        }
                                    }
                                }));
                },
                () => !this.IsImporting && this.MemberImport && this.HasFaults && this.FaultedSyncSequentialMessagingGroupMember != null);

            // Deletes the selected groups in UCM after the user confirms.
            this.DeleteInUCMCommand = new DelegateCommand(
                this.DeleteInUCM,
                this.OkToDeleteInUCM);

            // Loads the last selected module at once, so an instance created after the module was
            // chosen still shows its groups.
            this.OnModuleSelected(lastModuleSelectedEvent.Payload);
        }

        public DelegateCommand ImportMessagingGroupsCommand { get; private set; }

        public DelegateCommand ImportMessagingGroupMembersCommand { get; private set; }

        public DelegateCommand DeleteMessagingGroupMemberCommand { get; private set; }

        public DelegateCommand DeleteInUCMCommand { get; private set; }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        public string Localization { get; set; }

        /// <summary>
        /// Plain property with no change notification. Its value is what OkToDeleteInUCM checks.
        /// </summary>
        public int SelectedCount
        {
            get
            {
                return this.selectedCount;
            }

            set
            {
                this.selectedCount = value;
            }
        }

        /// <summary>
        /// Exposes the sortable view to the binding as a plain collection.
        /// </summary>
        public ICollection<SyncSequentialMessagingGroupUiModel> SyncSequentialMessagingGroups
        {
            get { return this.syncSequentialMessagingGroups; }
        }

        /// <summary>
        /// A new selection re-queries both import commands and clears every fault, so old errors do
        /// not stay shown against a different selection.
        /// </summary>
        public ICollection<SyncSequentialMessagingGroupUiModel> SelectedSyncSequentialMessagingGroups
        {
            get
            {
                return this.selectedSyncSequentialMessagingGroups;
            }

            set
            {
                this.selectedSyncSequentialMessagingGroups = value;
                this.OnPropertyChanged(() => this.SelectedSyncSequentialMessagingGroups);
                this.ImportMessagingGroupsCommand.RaiseCanExecuteChanged();
                this.ImportMessagingGroupMembersCommand.RaiseCanExecuteChanged();
                this.ClearFaults();
            }
        }

        /// <summary>
        /// Re-queries the delete command, whose enabled state depends on this member being set.
        /// </summary>
        public SyncSequentialMessagingGroupMemberModel FaultedSyncSequentialMessagingGroupMember
        {
            get { return this.faultedSyncSequentialMessagingGroupMember; }
            set
            {
                this.faultedSyncSequentialMessagingGroupMember = value;
                this.OnPropertyChanged(() => this.FaultedSyncSequentialMessagingGroupMember);
                this.DeleteMessagingGroupMemberCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Set to false when a search starts and to true after Refresh fills the list.
        /// </summary>
        public bool SelectAll
        {
            get { return this.selectAll; }
            set
            {
                this.selectAll = value;
                this.OnPropertyChanged(() => this.SelectAll);
            }
        }

        /// <summary>
        /// Every change re-queries all three commands, since each one requires IsImporting to be
        /// false.
        /// </summary>
        public bool IsImporting
        {
            get { return this.isImporting; }
            set
            {
                this.isImporting = value;
                this.OnPropertyChanged(() => this.IsImporting);
                this.ImportMessagingGroupsCommand.RaiseCanExecuteChanged();
                this.ImportMessagingGroupMembersCommand.RaiseCanExecuteChanged();
                this.DeleteMessagingGroupMemberCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Mode switch set by UpdateMemberImport. False enables the group import and DeleteInUCM;
        /// true enables the member import and member delete. Search also passes its negation to the
        /// server.
        /// </summary>
        public bool MemberImport
        {
            get { return this.memberImport; }

            set
            {
                this.memberImport = value;
                this.OnPropertyChanged(() => this.MemberImport);
                this.ImportMessagingGroupsCommand.RaiseCanExecuteChanged();
                this.ImportMessagingGroupMembersCommand.RaiseCanExecuteChanged();
                this.DeleteMessagingGroupMemberCommand.RaiseCanExecuteChanged();
            }
        }

        public bool HasFaults => this.ServiceFaultInfoHandler.HasFaults;

        /// <summary>
        /// Resets faults and the list for the new module. A null module leaves the view empty.
        /// Otherwise only the mode is recomputed here; loading waits for navigation or a refresh.
        /// </summary>
        public void OnModuleSelected(ModuleModel module)
        {
            this.selectedModule = module;
            this.ServiceFaultInfoHandler.RemoveAllFaults();
            this.syncSequentialMessagingGroups.Clear();

            if (this.selectedModule == null)
            {
                return;
            }

            this.UpdateMemberImport();
        }

        public void OnSystemSetupNavigation(string navigation)
        {
            this.ClearFaults();
        }

        /// <summary>
        /// Recomputes the mode before searching, so the first page is requested in the right mode.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            this.UpdateMemberImport().ContinueWith(task => Dispatcher.BeginInvoke(() => { this.ReSearchCommand.Execute(); }));
        }

        /// <summary>
        /// Always reuses this shared instance when it is navigated to.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.ClearFaults();
        }

        /// <summary>
        /// Searches the selected module's groups with the given pattern and paging state; the last
        /// argument is true in group mode and false in member mode.
        /// </summary>
        protected override Task<Tuple<IEnumerable<SyncSequentialMessagingGroupModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            this.SelectAll = false;
            return SynchronizationFacade.Instance.SearchSyncSequentialMessagingGroupsByModule(this.selectedModule.Id, pattern, searchState, !this.MemberImport);
        }

        /// <summary>
        /// Replaces the list with the converted page, drops stale faults and then selects all
        /// items.
        /// </summary>
        protected override void Refresh(IEnumerable<SyncSequentialMessagingGroupModel> items, SearchStateModel state)
        {
            this.ClearFaults();

            this.syncSequentialMessagingGroups.Clear();
            this.syncSequentialMessagingGroups.AddRange(items.Select(item => SyncSequentialMessagingGroupConverter.Convert(item)));

            // By default select all!
            this.SelectAll = true;
        }

        /// <summary>
        /// Needs at least one selected group and group mode.
        /// </summary>
        private bool OkToDeleteInUCM()
        {
            return this.selectedCount > 0 && !this.MemberImport;
        }

        /// <summary>
        /// Builds the confirmation text. One group reads "group:", several read, for example, "3
        /// groups:". The selected descriptions follow, joined with ", ". Example: A, B and C give
        /// "Delete 3 groups:\nA, B, C\nfrom UCM".
        /// </summary>
        private void DeleteInUCM()
        {
            CommonDialogHelpers.ShowConfirmationDialog("Delete group",
                string.Format("Delete {0}\n{1}\nfrom UCM",
                    this.selectedSyncSequentialMessagingGroups.Count == 1 ? "group:" : this.selectedSyncSequentialMessagingGroups.Count.ToString() + " groups:",
                    string.Join(", ", this.selectedSyncSequentialMessagingGroups.Select(g => g.Description))),
                "Are you sure?",
                success =>
                {
                    // The dialog result is nullable; only an explicit true starts the deletion.
                    if (success.HasValue && success.Value)
                    {
                        this.DeleteSyncGroup();
                    }
                });
        }

        /// <summary>
        /// Deletes one group at a time, always the first selected one. The completion handler
        /// removes it and calls this method again while groups remain selected. The selection must
        /// not be empty here, because First throws on an empty collection.
        /// </summary>
        private void DeleteSyncGroup()
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
            var syncGroup = this.selectedSyncSequentialMessagingGroups.First();
            this.IsImporting = true;

            SynchronizationFacade.Instance.DeleteSyncMessagingGroup(syncGroup.Id, MessagingGroupSendKindDataContract.Sequential).ContinueWith(
                Task =>
                {
                    this.OnDeleteSyncMessagingGroupComplete(Task, syncGroup.Id);
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs on the synchronization context captured in DeleteSyncGroup. On success it removes
        /// the group from the list and the selection, recounts and chains the next deletion. A
        /// failure, or an exception such as SingleOrDefault finding duplicate Ids, ends the chain
        /// and leaves the rest of the selection unchanged.
        /// </summary>
        private void OnDeleteSyncMessagingGroupComplete(Task task, int syncGroupId)
        {
            try
            {
                if (task.IsCompleted && !task.IsFaulted)
                {
                    var itemToRemove = this.syncSequentialMessagingGroups.SingleOrDefault(x => x.Id == syncGroupId);
                    if (itemToRemove != null)
                    {
                        this.syncSequentialMessagingGroups.Remove(itemToRemove);
                    }

                    var itemToRemoveFromSelected = this.selectedSyncSequentialMessagingGroups.SingleOrDefault(x => x.Id == syncGroupId);
                    if (itemToRemoveFromSelected != null)
                    {
                        this.selectedSyncSequentialMessagingGroups.Remove(itemToRemoveFromSelected);
                    }

                    this.selectedCount = this.selectedSyncSequentialMessagingGroups.Count;

                    if (this.selectedCount > 0)
                    {
                        // Returns without clearing IsImporting, so the flag stays set for the
                        // whole chain of deletions.
                        this.DeleteSyncGroup();
                        return;
                    }
                    else if (this.syncSequentialMessagingGroups.Count == 0)
                    {
                        // Once the loaded page is empty, searching again loads whatever groups
                        // remain on the server.
                        this.ReSearchCommand.Execute();
                    }
                }

                this.IsImporting = false;
            }
            catch (Exception)
            {
                this.IsImporting = false;
            }
        }

        /// <summary>
        /// Asks the server for the first batch of the module's groups, using an empty pattern and
        /// the same last argument Search uses in group mode. Member mode starts when that query
        /// finds none; for example, a TotalCount of 0 sets MemberImport to true. The returned task
        /// is the continuation, so callers can chain a search after the mode is set.
        /// </summary>
        private Task UpdateMemberImport()
        {
            return SynchronizationFacade.Instance.SearchSyncSequentialMessagingGroupsByModule(this.selectedModule.Id, string.Empty, SearchStateModel.Empty(this.BatchCount), true)
                .ContinueWith(task => this.MemberImport = task.Result.Item2.TotalCount == 0, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Removes every fault message, forgets the faulted member and clears the faulted mark on
        /// each listed group.
        /// </summary>
        private void ClearFaults()
        {
            this.ServiceFaultInfoHandler.RemoveAllFaults();
            this.FaultedSyncSequentialMessagingGroupMember = null;
            foreach (var item in this.syncSequentialMessagingGroups.Where(item => item.Faulted))
            {
                item.Faulted = false;
            }
        }

        /// <summary>
        /// Turns a group import fault into a localized message shown through the fault handler. An
        /// exception has a single runtime type, so at most one of these checks matches. It returns
        /// true when a message was queued and false for any other exception.
        /// </summary>
        private bool HandleImportMessagingGroupException(Exception exception)
        {
            string errorMessage = null;

            if (exception is FaultException<CallIdOccupiedByUserServiceFault>)
            {
                errorMessage = this.GetCallIdOccupiedErrorMessage<CallIdOccupiedByUserServiceFault>(exception, "User", faultException => faultException.Detail.CallId);
            }

            if (exception is FaultException<CallIdOccupiedByDeviceAddressServiceFault>)
            {
                errorMessage = this.GetCallIdOccupiedErrorMessage<CallIdOccupiedByDeviceAddressServiceFault>(exception, "DeviceAddress", faultException => faultException.Detail.CallId);
            }

            if (exception is FaultException<CallIdOccupiedByMessagingGroupServiceFault>)
            {
                errorMessage =
                    this.GetCallIdOccupiedErrorMessage<CallIdOccupiedByMessagingGroupServiceFault>(exception, "MessagingGroup", faultException => faultException.Detail.CallId);
            }

            if (exception is FaultException<ModuleFaultedServiceFault>)
            {
                errorMessage = this.resourceManager.GetStringSafe("Infrastructure.Import.ModuleFaultedServiceFault.Message");
            }

            if (exception is FaultException<CallIdIsWhitespaceOrEmptyServiceFault>)
            {
                errorMessage = this.resourceManager.GetStringSafe("Infrastructure.Import.CallIdIsWhitespaceOrEmptyServiceFault.Message");
            }

            if (errorMessage != null)
            {
                Dispatcher.BeginInvoke(() => { this.ServiceFaultInfoHandler.AddFault("ImportMessagingGroupFault", new ServiceFaultInfo(ServiceFaultKind.Error, errorMessage)); });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the exception is not a FaultException of T. Otherwise it looks up the
        /// lower-case word for the occupying kind, for example
        /// "Infrastructure.Import.User.LowerCase" for "User", and formats the shared message with
        /// the CallId from the selector as argument 0 and that word as argument 1.
        /// </summary>
        private string GetCallIdOccupiedErrorMessage<T>(Exception exception, string type, Func<FaultException<T>, string> action)
        {
            var callIdOccupiedByUserServiceFaultException = exception as FaultException<T>;
            if (callIdOccupiedByUserServiceFaultException == null)
            {
                return null;
            }

            var errorType = this.resourceManager.GetStringSafe("Infrastructure.Import." + type + ".LowerCase");

            return string.Format(CultureInfo.CurrentUICulture, this.resourceManager.GetStringSafe("Infrastructure.Import.GroupCallIdOccupiedBySomething.Message"), action.Invoke(callIdOccupiedByUserServiceFaultException), errorType);
        }
    }
}
