/*
 * Backs the event list of a selected integration in a WPF configuration view. It keeps a sorted
 * CollectionViewSource of event rows and Prism commands that create, add, edit, update, cancel,
 * remove and delete events through the alarm management facade. Selection arrives through the
 * event aggregator and sets SelectedIntegration, which rebuilds the navigation address and the
 * per-integration editing flags. Server calls publish a busy flag, then continue on the captured
 * UI context to update the rows, the integration's own event list and the derived event kinds. A
 * placeholder row with Id int.MaxValue and IsEditingEvent together decide which commands may run.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    using global::System.ComponentModel.Composition;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Reflection;
    using global::System.Resources;
    using global::System.ServiceModel;
    using global::System.Threading.Tasks;
    using global::System.Windows.Controls;
    using global::System.Windows.Data;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;
    using Microsoft.Practices.ServiceLocation;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;

    /// <summary>
    /// View model to handle events.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class EventsViewModel : BindableBase
    {
        /// <summary>
        /// Format template for the module's configuration page; SetNavigateUris puts the module
        /// host into {0} using invariant culture.
        /// </summary>
        private const string EventsAddress = "http://{0}/config/xgate_applet.php?appletid=task";
        /// <summary>
        /// Every localized title, statement and fault text used by the dialogs, the fault handlers
        /// and the header measurement comes from this resource set, which is embedded in the
        /// executing assembly.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource",
            Assembly.GetExecutingAssembly());
        /// <summary>
        /// Distinct kinds of the selected integration's assignable events, rebuilt by GetEventKinds
        /// after each successful add or delete.
        /// </summary>
        private readonly ObservableCollection<EventKindGuiModel> eventKinds = new ObservableCollection<EventKindGuiModel>();
        /// <summary>
        /// Filled once from the server when the instance is constructed; it stays empty if that
        /// call does not run to completion.
        /// </summary>
        private readonly ObservableCollection<EventKindModel> allEventKinds = new ObservableCollection<EventKindModel>();
        /// <summary>
        /// Wraps the ObservableCollection of event rows so the view sees them sorted; every command
        /// casts Source back to that collection to change it.
        /// </summary>
        private readonly CollectionViewSource events = new CollectionViewSource();
        private Uri eventsNavigateUri;
        private Uri eventhandlerNavigateUri;
        private OrganizationGuiModel selectedIntegrationOrganization;
        private IntegrationUiModel selectedIntegration;
        private int nbrOfLocationsWithoutEventValue;
        /// <summary>
        /// Backing field of IsEditingEvent; true while a row is in edit mode, which keeps create,
        /// edit and delete disabled.
        /// </summary>
        private bool isEditingEvent;
        /// <summary>
        /// Set by DetectIntegration from the integration kind and copied onto a row when editing
        /// starts, where it decides which fields the row lets the user change.
        /// </summary>
        private bool isIntegrationThatAllowsEventEditing;
        private bool allowsEventCategoryEditing;
        /// <summary>
        /// Shared description column width; rows receive it when editing starts or is cancelled,
        /// and it is recomputed by measuring text.
        /// </summary>
        private double descriptionColumnHeaderWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventsViewModel"/> class.
        /// </summary>
        public EventsViewModel()
        {
            // Both editing flags start off and are switched on only when DetectIntegration sees a
            // kind that allows it.
            this.isIntegrationThatAllowsEventEditing = false;
            this.allowsEventCategoryEditing = false;

            // Subscribe to events.
            IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // Selection arrives through the shared aggregator; the class is exported as a shared
            // part, so one instance per container holds these subscriptions.
            eventAggregator.GetEvent<SelectedIntegrationEvent>().Subscribe(this.OnSelectedIntegration);
            // A reload of the integration's events ends any edit state through OnEventsChanged.
            eventAggregator.GetEvent<IntegrationEventsLoadedEvent>().Subscribe(this.OnEventsChanged);

            // Initialize the events collection.
            this.events.Source = new ObservableCollection<EventGuiModel>();
            // Descending Id order puts the placeholder row, whose Id is int.MaxValue, at the top,
            // followed by the newest events; for Ids 5, 12 and a placeholder the view shows the
            // placeholder, then 12, then 5.
            this.events.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Descending));

            // Service fault info handler
            this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // Adds a placeholder row for the selected integration with three assignable levels and
            // visibility in patient assignment. It is enabled only with a selection, no row being
            // edited and no other placeholder, so at most one placeholder exists at a time.
            this.CreateEventCommand = new DelegateCommand(
                () =>
                {
                    // Add new event to select Integration.
                    ((ObservableCollection<EventGuiModel>)this.events.Source).Add(
                        new AddEventGuiModel
                        {
                            // Using int.MaxValue as id, since the id will never take this value.
                            // This is the simplest way to distinguish an event that has been created,
                            // but not added, from an ordinary event that has been selected for editing.
                            Id = int.MaxValue,
                            Integration = this.SelectedIntegration,
                            AssignableLevels = 3,
                            VisibleInPatientAssignment = true,
                        });

                    // Widens the description column to at least 250 so the new, still empty row
                    // has room for input.
                    this.CreateEventDescriptionColumnLength();
                },
                () => (this.SelectedIntegration != null)
                      && !this.IsEditingEvent
                      && !this.EventsCreatedButNotAdded);

            // Validates the row, asks for confirmation, then sends it to the server; the
            // placeholder is replaced by the server's event only when that call runs to
            // completion.
            this.AddEventCommand = new DelegateCommand<EventGuiModel>(
                model =>
                {
                    // Validate the event.
                    model.Validate(
                        ((ObservableCollection<EventGuiModel>)this.events.Source).Where(item => item.GetType() == typeof(EventGuiModel))
                            .Where(item => item.Id != model.Id)
                            .Select(item => item.Name));
                    // Validation above compares the name only with rows whose exact type is
                    // EventGuiModel, which leaves out placeholder rows of the derived add type,
                    // and only with rows of other Ids, so a row never clashes with itself.
                    if (model.HasErrors)
                    {
                        return;
                    }

                    // Prompt to add the event.
                    CommonDialogHelpers.ShowConfirmationDialog(
                        this.resourceManager,
                        "Integrations.Confirmation.AddEvent.Title",
                        "Integrations.Confirmation.AddEvent.Statement",
                        "Integrations.Confirmation.AddEvent.Question",
                        result =>
                        {
                            // Any result other than true takes the else branch and drops the
                            // placeholder, leaving the list as it was before create.
                            if (result == true)
                            {
                                // Add the event to the server.
                                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);
#pragma warning disable CS0612 // Type or member is obsolete
                                // The fault callbacks are joined with ||, so the first one that
                                // recognises the fault returns true and the later ones are not
                                // asked: module communication and operation faults first, then
                                // event manager faults, and last an invalid integration state,
                                // which also clears that state.
                                AlarmManagementFacade.Instance.RebuildIntegrationByAddEvent(
#pragma warning restore CS0612 // Type or member is obsolete
                                    EventGuiConverter.Convert(model),
                                    exception => this.HandleModuleServiceFault("AddEventServiceFault", exception)
                                                 || ServiceFaultHelper.HandleEventManagerFault(
                                                     "AddEventServiceFault",
                                                     exception,
                                                     this.ServiceFaultInfoHandler,
                                                     this.resourceManager)
                                                 || this.HandleInvalidIntegrationStateFault(exception))
                                    .ContinueWith(
                                        task =>
                                        {
                                            // Published false on every outcome, pairing the true
                                            // published before the call.
                                            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);

                                            // A call that did not fault clears any earlier add
                                            // fault shown under the same key; a cancelled call
                                            // also clears it but still stops at the next check.
                                            if (!task.IsFaulted)
                                            {
                                                this.ServiceFaultInfoHandler.RemoveFault("AddEventServiceFault");
                                            }

                                            // Faulted or cancelled calls stop here and keep the
                                            // placeholder, so the user can correct the row and try
                                            // again.
                                            if (task.Status != TaskStatus.RanToCompletion)
                                            {
                                                return;
                                            }

                                            // A successful add shows the integration is usable
                                            // again, so its invalid-state flag is cleared.
                                            this.SetValidIntegrationState();

                                            // Replace the temporary event with the new one.
                                            ((ObservableCollection<EventGuiModel>)this.events.Source).Remove(model);

                                            ((ObservableCollection<EventGuiModel>)this.events.Source).Add(EventGuiConverter.Convert(task.Result));

                                            // The integration's own event list is kept in step
                                            // with the rows, because GetEventKinds reads from it
                                            // to rebuild EventKinds.
                                            this.SelectedIntegration.Events.Add(task.Result);
                                            this.EventKinds.Clear();
                                            this.EventKinds.AddRange(this.GetEventKinds(this.SelectedIntegration));
                                        },
                                        TaskScheduler.FromCurrentSynchronizationContext());
                            }
                            else
                            {
                                // Remove the temporary event again.
                                this.RemoveEventCommand.Execute(model);
                            }
                        });
                },
                model => (model != null) && (this.SelectedIntegration != null));

            // Deletes a saved event after confirmation; enabled only while no row is edited and no
            // placeholder exists.
            this.DeleteEventCommand = new DelegateCommand<EventGuiModel>(
                model =>
                {
                    // Prompt to delete the event.
                    CommonDialogHelpers.ShowConfirmationDialog(
                        this.resourceManager,
                        "Integrations.Confirmation.DeleteEvent.Title",
                        "Integrations.Confirmation.DeleteEvent.Statement",
                        "Integrations.Confirmation.DeleteEvent.Question",
                        result =>
                        {
                            if (result == true)
                            {
                                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);
#pragma warning disable CS0612 // Type or member is obsolete
                                AlarmManagementFacade.Instance.DeleteEvent(
#pragma warning restore CS0612 // Type or member is obsolete
                                        model.Id,
                                        exception =>
                                            {
                                                // A fault for an event still assigned to users shows
                                                // the count from the fault detail inside the
                                                // localized statement; a template with {0} and a
                                                // count of 4 yields that text with 4 in place of
                                                // {0}.
                                                if (exception is FaultException<UserAssignmentsExistForEventServiceFault> detailed)
                                                {
                                                    var message = string.Format(
                                                        this.resourceManager.GetStringSafe("Integration.Event.Delete.Has.User.Assignments.Statement"),
                                                        detailed.Detail.NumberOfUserAssignments);
                                                    CommonDialogHelpers.ShowInformationDialog(
                                                        this.resourceManager,
                                                        "Integration.Event.Delete.Has.User.Assignments.Title",
                                                        () => message.ToString(),
                                                        ModalDialogIconType.Error);
                                                }
                                                else if (exception is FaultException<IsMappedServiceFault>)
                                                {
                                                    // An event that is mapped cannot be deleted; this
                                                    // dialog explains it instead of a generic fault.
                                                    CommonDialogHelpers.ShowInformationDialog(
                                                        this.resourceManager,
                                                        "Integrations.Mapping.Delete.Or.Modify.Mapped.Event.Error.Title",
                                                        "Integrations.Mapping.Delete.Mapped.Event.Error.Statement",
                                                        ModalDialogIconType.Error);
                                                }
                                                else
                                                {
                                                    // Returning false leaves faults of any other type
                                                    // unhandled by this callback.
                                                    return false;
                                                }

                                                // Both recognised faults report as handled once
                                                // their dialog is shown.
                                                return true;
                                            })
                                    .ContinueWith(
                                        task =>
                                        {
                                            // The busy flag is cleared on every outcome of the
                                            // delete.
                                            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);

                                            // The row and the integration's event list change only
                                            // after the server has deleted the event successfully.
                                            if (task.Status != TaskStatus.RanToCompletion)
                                            {
                                                return;
                                            }

                                            ((ObservableCollection<EventGuiModel>)this.events.Source).Remove(model);
                                            // The column is re-measured because the removed row
                                            // may have held the widest description.
                                            this.SetDescriptionColumnLength();

                                            // Update event list.
                                            var eventModel = this.SelectedIntegration.Events.FirstOrDefault(item => item.Id == model.Id);

                                            // The integration holds its own event models rather
                                            // than the row objects, so the matching one is found
                                            // by Id before it is removed.
                                            this.SelectedIntegration.Events.Remove(eventModel);
                                            // Event kinds are rebuilt so that a kind whose last
                                            // assignable event was deleted disappears from the
                                            // list.
                                            this.EventKinds.Clear();
                                            this.EventKinds.AddRange(this.GetEventKinds(this.SelectedIntegration));
                                        },
                                        TaskScheduler.FromCurrentSynchronizationContext());
                            }
                        });
                },
                model => !this.IsEditingEvent && !this.EventsCreatedButNotAdded);

            // Drops a row locally without any server call; used for a placeholder after a declined
            // confirmation and by Cancel.
            this.RemoveEventCommand = new DelegateCommand<EventGuiModel>(
                model =>
                {
                    ((ObservableCollection<EventGuiModel>)this.events.Source).Remove(model);
                    this.SetDescriptionColumnLength();
                });

            // The kinds list is loaded once per instance. The continuation runs on the UI thread.
            AlarmManagementFacade.Instance
                .GetEventKinds()
                .ContinueWith(
                    task =>
                    {
                        // On failure the kinds list stays empty; reading Exception marks the
                        // task's exception as observed, so it is not reported as an unobserved
                        // task exception.
                        if (task.Status != TaskStatus.RanToCompletion)
                        {
                            var ignored = task.Exception;
                            return;
                        }

                        this.allEventKinds.AddRange(task.Result);
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());

            // Enabled only while the selected integration has a module; the SelectedIntegration
            // setter re-evaluates this condition.
            this.NavigateToEventsCommand = new DelegateCommand(
                () =>
                {
                },
                () => (this.SelectedIntegration != null)
                      && (this.SelectedIntegration.Module != null));

            // Discards edits by fetching the event again and projecting the server copy onto the
            // same row object, so bindings keep pointing at it.
            this.CancelEventCommand = new DelegateCommand<EventGuiModel>(
                model =>
                {
                    eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);
#pragma warning disable CS0612 // Type or member is obsolete
                    // Two continuations follow the fetch; ContinueWith without options runs the
                    // second whatever the outcome of the first.
                    AlarmManagementFacade.Instance.GetEvent(model.Id)
#pragma warning restore CS0612 // Type or member is obsolete
                        .ContinueWith(
                            task => { EventGuiConverter.Project(EventGuiConverter.Convert(task.Result), model); },
                            TaskScheduler.FromCurrentSynchronizationContext())
                        .ContinueWith(
                            completed =>
                            {
                                // Runs after the reload whether it succeeded or not, so the busy
                                // flag and edit state are always reset and the row takes the
                                // shared column width.
                                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
                                model.IsEditing = false;
                                model.IsEditingThatAllowsEventEditing = false;
                                model.AllowsEventCategoryEditing = false;
                                this.IsEditingEvent = false;
                                model.DescriptionColumnWidth = this.DescriptionColumnWidth;
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                });

            // Starts editing a row in place and copies the integration-level flags that decide
            // which fields may change; enabled under the same conditions as delete, so only one
            // row is edited at a time.
            this.EditEventCommand = new DelegateCommand<EventGuiModel>(
                model =>
                {
                    model.IsEditingThatAllowsEventEditing = this.isIntegrationThatAllowsEventEditing;
                    model.AllowsEventCategoryEditing = this.allowsEventCategoryEditing;
                    model.IsEditing = true;
                    // Setting IsEditingEvent re-evaluates the gated commands, which then keep
                    // other rows from being edited or deleted.
                    this.IsEditingEvent = true;
                    model.DescriptionColumnWidth = this.DescriptionColumnWidth;
                },
                model => !this.IsEditingEvent && !this.EventsCreatedButNotAdded);

            // Saves an edited row: only the name is validated here, then the server result or its
            // fault decides how the row is restored.
            this.UpdateEventCommand = new DelegateCommand<EventGuiModel>(
                model =>
                {
                    // Validate name.
                    model.ValidateName(
                        ((ObservableCollection<EventGuiModel>)this.events.Source).Where(item => item.GetType() == typeof(EventGuiModel))
                            .Where(item => item.Id != model.Id)
                            .Select(item => item.Name));

                    // If validation fails, don't try to update the event.
                    if (model.HasErrors)
                    {
                        return;
                    }

                    // Busy is published only after validation passes, so a rejected name leaves no
                    // busy state to clear.
                    eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

#pragma warning disable CS0612 // Type or member is obsolete
                    AlarmManagementFacade.Instance.UpdateEvent(EventGuiConverter.Convert(model))
#pragma warning restore CS0612 // Type or member is obsolete
                        .ContinueWith(
                            task =>
                            {
                                // Faults reach the continuation wrapped in the task's
                                // AggregateException, so each known fault type is matched on
                                // InnerException and shown in a dialog.
                                if (task.IsFaulted)
                                {
                                    if (task.Exception?.InnerException is FaultException<UserAssignmentsExistForEventServiceFault> detailed)
                                    {
                                        var message = string.Format(
                                            this.resourceManager.GetStringSafe("Integration.Event.Type.Change.Has.User.Assignments.Statement"),
                                            detailed.Detail.NumberOfUserAssignments);
                                        CommonDialogHelpers.ShowInformationDialog(
                                            this.resourceManager,
                                            "Integration.Event.Type.Change.Has.User.Assignments.Title",
                                            () => message.ToString(),
                                            ModalDialogIconType.Error);
                                    }
                                    else if (task.Exception?.InnerException is FaultException<IsMappedServiceFault>)
                                    {
                                        CommonDialogHelpers.ShowInformationDialog(
                                            this.resourceManager,
                                            "Integrations.Mapping.Delete.Or.Modify.Mapped.Event.Error.Title",
                                            "Integrations.Mapping.Modify.Mapped.Event.Error.Statement",
                                            ModalDialogIconType.Error);
                                    }
                                    else if (task.Exception?.InnerException is FaultException<ItemNotFoundServiceFault>)
                                    {
                                        // An event that no longer exists on the server cannot be
                                        // reloaded on its own, so the whole list is fetched again
                                        // and the cancel step below is skipped.
                                        var itemNotFound = (FaultException<ItemNotFoundServiceFault>)task.Exception.InnerException;
                                        var message = string.Format(
                                            this.resourceManager.GetStringSafe("Integration.Event.Update.Not.Found.Not.Saved.Statement"),
                                            itemNotFound.Detail.Name);
                                        CommonDialogHelpers.ShowInformationDialog(
                                            this.resourceManager,
                                            "Integration.Event.Update.Not.Found.Not.Saved.Title",
                                            () => message.ToString(),
                                            ModalDialogIconType.Error);
                                        this.RefreshEvents();
                                        return;
                                    }

                                    // For any other fault, and after the two dialogs above, the
                                    // row is reloaded from the server to drop the rejected edits.
                                    this.CancelEventCommand.Execute(model);
                                }
                                else
                                {
                                    // On success the server copy is projected onto the row and
                                    // onto the matching event of the integration, so the rows and
                                    // the integration's list agree.
                                    this.SetDescriptionColumnLength();
                                    EventGuiConverter.Project(EventGuiConverter.Convert(task.Result), model);

                                    var matchingEvent =
                                        this.SelectedIntegration.Events.FirstOrDefault(item => item.Id == task.Result.Id);

                                    // With no matching event in the integration's list, only the
                                    // row is updated.
                                    if (matchingEvent != null)
                                    {
                                        EventConverter.Project(task.Result, matchingEvent);
                                    }
                                }
                            },
                            TaskScheduler.FromCurrentSynchronizationContext())
                        .ContinueWith(
                            completed =>
                            {
                                // Runs after the first continuation in every case, including the
                                // not-found branch that returned early, so the busy flag and edit
                                // state are always reset.
                                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
                                model.IsEditing = false;
                                model.IsEditingThatAllowsEventEditing = false;
                                model.AllowsEventCategoryEditing = false;
                                this.IsEditingEvent = false;
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                });

            ((ObservableCollection<EventGuiModel>)this.events.Source).CollectionChanged += (sender, args) =>
            {
                // EventsCreatedButNotAdded depends on the rows, so adding or removing one must
                // re-evaluate every command gated by it.
                this.EditEventCommand.RaiseCanExecuteChanged();
                this.DeleteEventCommand.RaiseCanExecuteChanged();
                this.CreateEventCommand.RaiseCanExecuteChanged();
            };
        }

        /// <summary>
        /// Gets the edit event command.
        /// </summary>
        public DelegateCommand<EventGuiModel> EditEventCommand { get; private set; }

        /// <summary>
        /// Gets the update event command.
        /// </summary>
        public DelegateCommand<EventGuiModel> UpdateEventCommand { get; private set; }

        /// <summary>
        /// Gets the remove event command.
        /// </summary>
        public DelegateCommand<EventGuiModel> RemoveEventCommand { get; private set; }

        /// <summary>
        /// Gets the cancel event command.
        /// </summary>
        public DelegateCommand<EventGuiModel> CancelEventCommand { get; private set; }

        /// <summary>
        /// Gets the navigate to events command.
        /// </summary>
        public DelegateCommand NavigateToEventsCommand { get; private set; }

        /// <summary>
        /// Gets the delete event command.
        /// </summary>
        public DelegateCommand<EventGuiModel> DeleteEventCommand { get; private set; }

        /// <summary>
        /// Gets the create event command.
        /// </summary>
        public DelegateCommand CreateEventCommand { get; private set; }

        /// <summary>
        /// Gets the add event command.
        /// </summary>
        public DelegateCommand<EventGuiModel> AddEventCommand { get; private set; }

        /// <summary>
        /// Gets the service fault info handler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        /// <summary>
        /// Gets a value indicating whether there are events in the list that has been created but not added.
        /// </summary>
        public bool EventsCreatedButNotAdded =>
            ((ObservableCollection<EventGuiModel>)this.events.Source).Any(item => item.Id == int.MaxValue);

        /// <summary>
        /// Gets the events.
        /// </summary>
        public CollectionViewSource Events => this.events;

        /// <summary>
        /// Gets or sets a value indicating whether the current event is being edited or not.
        /// </summary>
        public bool IsEditingEvent
        {
            get
            {
                return this.isEditingEvent;
            }

            set
            {
                this.isEditingEvent = value;
                this.OnPropertyChanged(() => this.IsEditingEvent);

                // The three commands whose CanExecute reads this flag are re-queried after each
                // change.
                this.EditEventCommand.RaiseCanExecuteChanged();
                this.DeleteEventCommand.RaiseCanExecuteChanged();
                this.CreateEventCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the selected integration model.
        /// </summary>
        public IntegrationUiModel SelectedIntegration
        {
            get
            {
                return this.selectedIntegration;
            }

            set
            {
                this.selectedIntegration = value;
                this.OnPropertyChanged(() => this.SelectedIntegration);

                // Create and navigate depend on the selection, so their state is refreshed here.
                this.CreateEventCommand.RaiseCanExecuteChanged();
                this.NavigateToEventsCommand.RaiseCanExecuteChanged();

                // The navigation address and the editing flags are derived from the new selection;
                // a null selection clears the address and leaves the flags as they were.
                this.SetNavigateUris();
                this.DetectIntegration();
            }
        }

        /// <summary>
        /// Gets list of event kinds.
        /// </summary>
        public ObservableCollection<EventKindGuiModel> EventKinds => this.eventKinds;

        /// <summary>
        /// Gets all events for filtering.
        /// </summary>
        public ObservableCollection<EventKindModel> AllEventKinds => this.allEventKinds;

        /// <summary>
        /// Gets or sets the address to the events configuration page on the module's host.
        /// </summary>
        public Uri EventsNavigateUri
        {
            get
            {
                return this.eventsNavigateUri;
            }

            set
            {
                this.eventsNavigateUri = value;
                this.OnPropertyChanged(() => this.EventsNavigateUri);
            }
        }

        /// <summary>
        /// Gets or sets the Description column width.
        /// </summary>
        public double DescriptionColumnWidth
        {
            get
            {
                return this.descriptionColumnHeaderWidth;
            }

            set
            {
                this.descriptionColumnHeaderWidth = value;
                this.OnPropertyChanged(() => this.DescriptionColumnWidth);
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are unsaved changes.
        /// </summary>
        public bool IsDirty => this.SelectedIntegration != null
                               && (this.IsEditingEvent || this.EventsCreatedButNotAdded);

        /// <summary>
        /// Reverts unsaved changes.
        /// </summary>
        public void Cancel()
        {
            // Nothing to revert without a selection, or when no row is edited and no placeholder
            // exists.
            if (!this.IsDirty)
            {
                return;
            }

            if (this.IsEditingEvent)
            {
                // Cancel reloads each edited row from the server asynchronously and removes no
                // rows, so the live collection can be enumerated directly.
                foreach (var item in ((ObservableCollection<EventGuiModel>)this.events.Source).Where(a => a.IsEditing))
                {
                    if (this.CancelEventCommand.CanExecute(item))
                    {
                        this.CancelEventCommand.Execute(item);
                    }
                }
            }

            if (this.EventsCreatedButNotAdded)
            {
                // ToList takes a snapshot of the placeholders first, because RemoveEventCommand
                // removes from the collection and an ObservableCollection enumerator throws after
                // its collection is modified.
                foreach (var item in ((ObservableCollection<EventGuiModel>)this.events.Source).Where(a => a.Id == int.MaxValue).ToList())
                {
                    if (this.RemoveEventCommand.CanExecute(item))
                    {
                        this.RemoveEventCommand.Execute(item);
                    }
                }
            }
        }

        /// <summary>
        /// Called when an integration is selected.
        /// </summary>
        /// <param name="integrationKind">The selected integration.</param>
        public void OnSelectedIntegration(IntegrationUiModel integrationKind)
        {
            // The setter runs first, so the navigation address and editing flags match the new
            // integration before the column width is re-measured from the current rows.
            this.SelectedIntegration = integrationKind;
            this.SetDescriptionColumnLength();
        }

        private void OnEventsChanged()
        {
            // Raised when the integration's events have been loaded; any edit in progress no
            // longer applies to the new list.
            this.IsEditingEvent = false;
        }

        /// <summary>
        /// Reloads the rows of the selected integration; only events marked ShowInMapping become
        /// rows.
        /// </summary>
        private void RefreshEvents()
        {
            ((ObservableCollection<EventGuiModel>)this.events.Source).Clear();

            // The list was cleared immediately, so it stays empty when there is no selection or
            // the fetch faults.
            if (this.SelectedIntegration == null)
            {
                return;
            }

            AlarmManagementFacade.Instance.GetEventsByIntegration(this.SelectedIntegration.Id)
                .ContinueWith(
                    task =>
                    {
                        if (task.IsFaulted)
                        {
                            return;
                        }

                        ((ObservableCollection<EventGuiModel>)this.events.Source).Clear();
                        ((ObservableCollection<EventGuiModel>)this.events.Source).AddRange(task.Result.Select(item => EventGuiConverter.Convert(item)).Where(item => item.ShowInMapping));
                        // Replacing the rows ends any edit, so the edit flag is reset together
                        // with them.
                        this.IsEditingEvent = false;
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Builds EventsNavigateUri from the host of the selected integration's module; a missing
        /// selection, module or module Uri clears it.
        /// </summary>
        private void SetNavigateUris()
        {
            if ((this.SelectedIntegration == null)
                || (this.SelectedIntegration.Module == null)
                || this.SelectedIntegration.Module.Uri == null)
            {
                this.EventsNavigateUri = null;
                return;
            }

            // Only the host is kept; the scheme, port and path of the module Uri are not carried
            // into the address.
            var hostName = this.SelectedIntegration.Module.Uri.Host;

            this.EventsNavigateUri = new Uri(string.Format(CultureInfo.InvariantCulture, EventsAddress, hostName));
        }

        /// <summary>
        /// Derives the editing flags from the integration kind: one kind turns both flags on, each
        /// other listed kind turns event editing off, and any unlisted value throws, which surfaces
        /// through the SelectedIntegration setter.
        /// </summary>
        private void DetectIntegration()
        {
            if (this.SelectedIntegration != null)
            {
                switch (this.SelectedIntegration.Kind)
                {
                    case IntegrationKindModel.EHR:
                        this.isIntegrationThatAllowsEventEditing = true;
                        this.allowsEventCategoryEditing = true;
                        break;
                    case IntegrationKindModel.None:
                    case IntegrationKindModel.Philips:
                    case IntegrationKindModel.RaulandBorg:
                    case IntegrationKindModel.GeMedical:
                    case IntegrationKindModel.Mindray:
                    case IntegrationKindModel.Spacelabs:
                    case IntegrationKindModel.TeleCare:
                    case IntegrationKindModel.NihonKohden:
                    case IntegrationKindModel.TelligenceTelergy:
                    case IntegrationKindModel.HillRom:
                    case IntegrationKindModel.TeleCareConnect:
                    case IntegrationKindModel.Telligence:
                    case IntegrationKindModel.RTLS:
                    case IntegrationKindModel.TeleCareIntegrated:
                    case IntegrationKindModel.CustomConnect:
                    case IntegrationKindModel.Tyco:
                    case IntegrationKindModel.TycoIntegrated:
                    case IntegrationKindModel.UMS:
                    case IntegrationKindModel.XprezzNet:
                    case IntegrationKindModel.InfinityGateway:
                    case IntegrationKindModel.AssignAdapterIntegration:
                    case IntegrationKindModel.CustomEventAPIIntegration:
                    case IntegrationKindModel.EzCare:
                        this.isIntegrationThatAllowsEventEditing = false;
                        break;
                    default:
                        throw new NotSupportedException("No support for the supplied enum value.");
                }
            }
        }

        /// <summary>
        /// Last handler in the add fault chain: an invalid integration state fault counts as
        /// handled and clears the invalid-state flag on the integration.
        /// </summary>
        private bool HandleInvalidIntegrationStateFault(Exception exception)
        {
            if (exception is FaultException<InvalidIntegrationStateServiceFault>)
            {
                this.SetValidIntegrationState();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the invalid-state flag after a successful add or an invalid-state fault; does
        /// nothing without a selection.
        /// </summary>
        private void SetValidIntegrationState()
        {
            if (this.SelectedIntegration == null)
            {
                return;
            }

            if (this.SelectedIntegration.HasInvalidState)
            {
                this.SelectedIntegration.HasInvalidState = false;
            }
        }

        /// <summary>
        /// Lists each event kind once, taking the first event of each kind among events with at
        /// least one assignable level; for events of kinds 1, 1 and 2, where the kind 2 event has
        /// zero levels, only kind 1 is returned.
        /// </summary>
        private IEnumerable<EventKindGuiModel> GetEventKinds(IntegrationModel integrationModel)
        {
            if (integrationModel == null)
            {
                return Enumerable.Empty<EventKindGuiModel>();
            }

            return integrationModel.Events
                .Where(item => item.AssignableLevels > 0)
                .GroupBy(item => item.Kind.Id)
                .Select(group => group.First())
                .Select(item => item.Kind)
                .Select(item => EventKindGuiConverter.Convert(item));
        }

        /// <summary>
        /// Turns module faults into an entry under the given key in ServiceFaultInfoHandler and
        /// returns true; any other fault returns false so the next handler in the chain can try it.
        /// </summary>
        private bool HandleModuleServiceFault(string key, Exception exception)
        {
            if (exception is FaultException<ModuleCommunicationServiceFault>)
            {
                this.ServiceFaultInfoHandler.AddFault(
                    key,
                    new ServiceFaultInfo(
                        ServiceFaultKind.Internal,
                        this.resourceManager.GetStringSafe(
                            "IntegrationsViewModel_ModuleCommunicationServiceFault")));
                return true;
            }

            var moduleOperationException = exception as FaultException<ModuleOperationServiceFault>;
            if (moduleOperationException != null)
            {
                // The operation status selects one of three specific texts or the generic one; the
                // status is also passed as argument {0} when formatting, for texts that show it.
                var faultText =
                    moduleOperationException.Detail.OperationStatus == ModuleOperationStatus.ModuleUsedByOtherServer
                        ? this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_OtherConnected")
                        : moduleOperationException.Detail.OperationStatus == ModuleOperationStatus.InternalErrorServerModuleNotAvailable
                            ? this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_InternalError")
                            : moduleOperationException.Detail.OperationStatus == ModuleOperationStatus.SerialNumberLimitReached
                                ? this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_CapacityLimitReached")
                                : this.resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_Generic");

                this.ServiceFaultInfoHandler.AddFault(
                    key,
                    new ServiceFaultInfo(
                        ServiceFaultKind.Internal,
                        string.Format(CultureInfo.CurrentUICulture, faultText, moduleOperationException.Detail.OperationStatus)));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives a new placeholder row at least 250 units of description width. A narrower column
        /// is set to 250; a wider one is re-measured from the text and may shrink, for example from
        /// 300 to the 180 its longest description needs.
        /// </summary>
        private void CreateEventDescriptionColumnLength()
        {
            const double DefualtWidthCreateEventDescriptionColumn = 250;

            if (this.DescriptionColumnWidth < DefualtWidthCreateEventDescriptionColumn)
            {
                this.DescriptionColumnWidth = DefualtWidthCreateEventDescriptionColumn;
            }
            else
            {
                this.SetDescriptionColumnLength();
            }
        }

        /// <summary>
        /// Sets the column to the wider of the localized header text and the widest row
        /// description.
        /// </summary>
        private void SetDescriptionColumnLength()
        {
            var headerText = this.resourceManager.GetStringSafe("Integrations.Description");

            // The TextBlock is not added to any visual tree. Its width is taken from a measure
            // pass.
            var headerWidth = MeasureTextWidth(headerText);

            // The extra 0.0 keeps Max from throwing on an empty list, so with no rows the header
            // width wins.
            var descriptionWidth = ((ObservableCollection<EventGuiModel>)this.events.Source).Select(
                item => MeasureTextWidth(item.Description))
                .Concat(new[] { 0.0 })
                .Max();

            this.DescriptionColumnWidth = headerWidth > descriptionWidth ? headerWidth : descriptionWidth;
        }

        /// <summary>
        /// Measuring against infinite space gives the width the text needs on one line with the
        /// TextBlock's default font, without any layout pass of the view.
        /// </summary>
        private static double MeasureTextWidth(string text)
        {
            var textBlock = new TextBlock { Text = text };
            textBlock.Measure(new global::System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            return textBlock.DesiredSize.Width;
        }
    }
}
