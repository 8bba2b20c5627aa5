/*
 * Manages the trigger assignments and their conditions for the selected event on an event
 * configuration screen. Through the event aggregator it reacts to integration selection by
 * refilling the shared list of event elements that conditions choose from. It reacts to event
 * selection by loading that event's assignments from the alarm management facade, but only when
 * the integration's template uses the event manager. Editing starts with the edit command, which
 * captures the parent EventConfigViewModel; later commands and the property-change handler rely on
 * it, and while editing a blank condition is kept at the end of the selected assignment. Saving
 * validates, may ask for confirmation, strips blank conditions, sends the assignments to the
 * facade and replaces the local list with the returned ones on the captured synchronization
 * context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    /// <summary>
    /// Defines the ViewModel for Event Triggers
    /// </summary>
    public class EventTriggersViewModel : BindableBase
    {
        /// <summary>
        /// Resolved from the service locator in the constructor; used for the two subscriptions and
        /// to publish the busy state around a save.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Looks up localized strings in this assembly; passed to the dialog and fault helpers,
        /// which resolve the title, statement, question and info keys used below.
        /// </summary>
        private readonly ResourceManager resourceManager =
            new ResourceManager(
                "Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource",
                Assembly.GetExecutingAssembly());

        /// <summary>
        /// The event whose assignments are shown. It is set by the selection event and again when
        /// editing starts, and its IsEditing flag gates most commands.
        /// </summary>
        private EventGuiModel selectedEvent;
        /// <summary>
        /// The parent view model, captured only by EditEventTriggers and null until editing first
        /// starts. UpdateButtons allows for that with null-conditional calls, but IsDirty writes
        /// elsewhere expect it to be set.
        /// </summary>
        private EventConfigViewModel eventConfigViewModel;
        private EventAssignmentGuiModel selectedAssignment;
        /// <summary>
        /// Set when a condition or assignment that has a nonzero Id is deleted, and reset each time
        /// editing starts. While it is set, saving asks for confirmation first.
        /// </summary>
        private bool hasDeletedItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTriggersViewModel" /> class.
        /// </summary>
        public EventTriggersViewModel()
        {
            eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // Every command takes the parent view model as its parameter except
            // DeleteTriggerConditionCommand, which takes the condition to remove.
            AddEventTriggerCommand = new DelegateCommand<EventConfigViewModel>(AddEventTrigger, CanAddEventTrigger);
            EditEventTriggersCommand =
                new DelegateCommand<EventConfigViewModel>(EditEventTriggers, CanEditEventTriggers);
            CancelEventTriggersCommand = new DelegateCommand<EventConfigViewModel>(
                CancelEventTriggers, CanCancelEventTriggers);
            SaveEventTriggersCommand =
                new DelegateCommand<EventConfigViewModel>(SaveEventTriggers, CanSaveEventTriggers);
            DeleteEventTriggerCommand = new DelegateCommand<EventConfigViewModel>(DeleteEventTrigger,
                CanDeleteEventTrigger);
            DeleteTriggerConditionCommand = new DelegateCommand<EventConditionGuiModel>(
                DeleteTriggerCondition,
                CanDeleteTriggerCondition);

            // Integration selection refreshes the element list that conditions pick from, and
            // event selection reloads the assignments.
            eventAggregator.GetEvent<SelectedIntegrationEvent>().Subscribe(GetSelectedIntegrationEventElements);
            eventAggregator.GetEvent<EventSelectionChangedEvent>().Subscribe(OnSelectedEventChanged);

            // Lets bindings query every command once at start. With selectedEvent still null, the
            // edit, add, cancel and save commands all report false.
            UpdateButtons();
        }

        /// <summary>
        /// Gets the SaveEventTriggersCommand.
        /// </summary>
        /// <value>
        /// The SaveEventTriggersCommand.
        /// </value>
        public DelegateCommand<EventConfigViewModel> SaveEventTriggersCommand { get; private set; }

        /// <summary>
        /// Gets the AddEventTriggerCommand.
        /// </summary>
        /// <value>
        /// The AddEventTriggerCommand.
        /// </value>
        public DelegateCommand<EventConfigViewModel> AddEventTriggerCommand { get; private set; }

        /// <summary>
        /// Gets the EditEventTriggersCommand.
        /// </summary>
        /// <value>
        /// The EditEventTriggersCommand.
        /// </value>
        public DelegateCommand<EventConfigViewModel> EditEventTriggersCommand { get; private set; }

        /// <summary>
        /// Gets the CancelEventTriggersCommand.
        /// </summary>
        /// <value>
        /// The CancelEventTriggersCommand.
        /// </value>
        public DelegateCommand<EventConfigViewModel> CancelEventTriggersCommand { get; private set; }

        /// <summary>
        /// Gets the DeleteEventTriggerCommand.
        /// </summary>
        /// <value>
        /// The DeleteEventTriggerCommand.
        /// </value>
        public DelegateCommand<EventConfigViewModel> DeleteEventTriggerCommand { get; private set; }

        /// <summary>
        /// Gets the DeleteTriggerConditionCommand.
        /// </summary>
        /// <value>
        /// The DeleteTriggerConditionCommand.
        /// </value>
        public DelegateCommand<EventConditionGuiModel> DeleteTriggerConditionCommand { get; private set; }

        /// <summary>
        /// Gets or sets the selected assignment.
        /// </summary>
        /// <value>
        /// The selected assignment.
        /// </value>
        public EventAssignmentGuiModel SelectedAssignment
        {
            get
            {
                return selectedAssignment;
            }

            // A null value is ignored, so the selection can only be replaced, never cleared,
            // through this setter.
            set
            {
                if (value != null)
                {
                    // The handler is detached from the old assignment and its conditions before
                    // being attached to the new one. This stops edits to the old assignment from
                    // marking the parent dirty and avoids double subscriptions when the same
                    // assignment is chosen again.
                    if (selectedAssignment != null)
                    {
                        selectedAssignment.PropertyChanged -= SelectedAssignmentPropertyChanged;
                        foreach (var condition in selectedAssignment.EventConditions)
                        {
                            condition.PropertyChanged -= SelectedAssignmentPropertyChanged;
                        }
                    }

                    selectedAssignment = value;

                    if (selectedAssignment != null)
                    {
                        selectedAssignment.PropertyChanged += SelectedAssignmentPropertyChanged;
                        foreach (var condition in selectedAssignment.EventConditions)
                        {
                            condition.PropertyChanged += SelectedAssignmentPropertyChanged;
                        }
                    }

                    // First takes edit mode off every assignment of the event, then gives it back
                    // only to the new selection when the event is being edited, so at most one
                    // assignment shows edit state.
                    if (selectedEvent != null)
                    {
                        ClearSelectedAssignmentEditing();
                        if (selectedEvent.IsEditing)
                        {
                            SelectedAssignment.IsEditing = true;
                        }
                    }

                    // Reads selectedEvent.IsEditing without a null check, so an event must already
                    // be selected when an assignment is set.
                    AddNewConditionIfNecessary();
                    OnPropertyChanged(() => SelectedAssignment);
                }
            }
        }

        /// <summary>
        /// Any of the five listed property names marks the parent dirty. The three condition fields
        /// also trigger the blank-row check; for example, typing into the trailing blank condition
        /// changes EventElementValue, so that row no longer counts as blank and a new blank one is
        /// appended.
        /// </summary>
        private void SelectedAssignmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Priority":
                case "Description":
                case "Comparison":
                case "EventElementValue":
                case "EventElementId":
                    eventConfigViewModel.IsDirty = true;
                    if (e.PropertyName == "Comparison" || e.PropertyName == "EventElementValue" ||
                        e.PropertyName == "EventElementId")
                    {
                        AddNewConditionIfNecessary();
                    }

                    break;
            }
        }

        /// <summary>
        /// A condition counts as blank when Comparison is Equals, EventElementId is 0 and
        /// EventElementValue is null or empty. If the last condition is not blank, or is null, or
        /// the list is empty, one blank condition is added. This only happens while the event is
        /// being edited.
        /// </summary>
        private void AddNewConditionIfNecessary()
        {
            // if we're editing, always create a new empty default condition after any edited condition
            if (selectedEvent.IsEditing && selectedAssignment != null)
            {
                if (selectedAssignment.EventConditions.Any())
                {
                    var eventConditionGuiModel = selectedAssignment.EventConditions.Last();
                    if (eventConditionGuiModel == null || eventConditionGuiModel.Comparison != ComparisonValues.Equals ||
                        eventConditionGuiModel.EventElementId != 0 ||
                        !string.IsNullOrEmpty(eventConditionGuiModel.EventElementValue))
                    {
                        AddNewCondition();
                    }
                }
                else
                {
                    AddNewCondition();
                }
            }
        }

        /// <summary>
        /// The new condition is subscribed so its later edits mark the parent dirty. Adding it also
        /// sets IsDirty, so merely entering edit mode on an assignment without a blank row makes
        /// the event dirty.
        /// </summary>
        private void AddNewCondition()
        {
            var condition = new EventConditionGuiModel();
            condition.PropertyChanged += SelectedAssignmentPropertyChanged;
            selectedAssignment.EventConditions.Add(condition);
            eventConfigViewModel.IsDirty = true;
            RecalculateNumberOfConditions();
        }

        /// <summary>
        /// selectedEvent is always updated. When the template does not use the event manager, that
        /// event's existing assignment list is left untouched.
        /// </summary>
        private void OnSelectedEventChanged(EventConfigViewModel eventConfigurationViewModel)
        {
            selectedEvent = eventConfigurationViewModel.SelectedEvent;
            if (eventConfigurationViewModel.SelectedIntegration.Template.UsesEventManager)
            {
                GetEventAssignments(selectedEvent.Id);
            }
        }

        /// <summary>
        /// The continuation runs on the synchronization context current at the call, so the
        /// collections are changed there. A faulted load changes nothing and shows no message. The
        /// continuation writes into whatever selectedEvent holds when it runs, not into the event
        /// looked up by eventId.
        /// </summary>
        private void GetEventAssignments(int eventId)
        {
            AlarmManagementFacade.Instance.GetEventAssignmentsByEvent(eventId).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    selectedEvent.EventAssignments.Clear();
                    selectedEvent.EventAssignments.AddRange(task.Result.Select(e =>
                        EventAssignmentGuiConverter.Convert(e)));
                    foreach (var eventAssignment in selectedEvent.EventAssignments)
                    {
                        eventAssignment.NumberOfConditions = eventAssignment.EventConditions.Count();
                    }

                    ClearSelectedAssignmentEditing();
                    UpdateButtons();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Recalculates the number of conditions.
        /// </summary>
        public void RecalculateNumberOfConditions()
        {
            // The counts include the trailing blank condition that exists while editing.
            foreach (var assignment in selectedEvent.EventAssignments)
            {
                assignment.NumberOfConditions = assignment.EventConditions.Count();
            }
        }

        /// <summary>
        /// Refreshes the event assignments.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        public void RefreshEventAssignments(int eventId)
        {
            // The load completes later, so the recalculation below runs over the current
            // assignments. The load's continuation recomputes the counts once the new data
            // arrives.
            GetEventAssignments(eventId);
            RecalculateNumberOfConditions();
        }

        private void GetSelectedIntegrationEventElements(IntegrationUiModel integration)
        {
            // EventElementList is static on EventConditionGuiModel, so every condition shares this
            // list, sorted by name.
            EventConditionGuiModel.EventElementList.Clear();
            EventConditionGuiModel.EventElementList.AddRange(
                integration.EventElements.OrderBy(e => e.Name));
        }

        private bool CanEditEventTriggers(EventConfigViewModel eventConfigurationViewModel)
        {
            // Compared with == false, so a null selectedEvent gives false. Editing is offered only
            // for a selected event that is not already being edited.
            return selectedEvent?.IsEditing == false;
        }

        private void UpdateButtons()
        {
            AddEventTriggerCommand.RaiseCanExecuteChanged();
            EditEventTriggersCommand.RaiseCanExecuteChanged();
            CancelEventTriggersCommand.RaiseCanExecuteChanged();
            SaveEventTriggersCommand.RaiseCanExecuteChanged();
            DeleteEventTriggerCommand.RaiseCanExecuteChanged();
            DeleteTriggerConditionCommand.RaiseCanExecuteChanged();

            // Also refreshes the parent's create and delete event commands, once the parent has
            // been captured.
            eventConfigViewModel?.CreateEventCommand.RaiseCanExecuteChanged();
            eventConfigViewModel?.DeleteEventCommand.RaiseCanExecuteChanged();
        }

        private void ClearSelectedAssignmentEditing()
        {
            foreach (var assignment in selectedEvent.EventAssignments)
            {
                assignment.IsEditing = false;
            }
        }

        private void EditEventTriggers(EventConfigViewModel myeventConfigViewModel)
        {
            // Entering edit mode resets the deletion flag. It then takes the parent and its
            // selected event from the command parameter, overriding the event received from the
            // selection event, and ensures the selected assignment has a blank row.
            hasDeletedItems = false;
            if (selectedAssignment != null)
            {
                selectedAssignment.IsEditing = true;
            }

            eventConfigViewModel = myeventConfigViewModel;
            selectedEvent = eventConfigViewModel.SelectedEvent;
            selectedEvent.IsEditing = true;
            AddNewConditionIfNecessary();
            UpdateButtons();
        }

        private bool CanAddEventTrigger(EventConfigViewModel eventGuiModel)
        {
            // A null selectedEvent yields false; the cancel and save checks below follow the same
            // rule.
            return selectedEvent?.IsEditing ?? false;
        }

        private void AddEventTrigger(EventConfigViewModel myEventConfigViewModel)
        {
            // Uses the captured parent rather than the parameter. The new assignment is inserted
            // at the top, expanded, with an empty condition list.
            var eventAssignmentGuiModel = new EventAssignmentGuiModel
            {
                EventId = eventConfigViewModel.SelectedEvent.Id,
                EventName = eventConfigViewModel.SelectedEvent.Name,
                IsExpanded = true,
                EventConditions = new ObservableCollection<EventConditionGuiModel>()
            };
            eventConfigViewModel.SelectedEvent?.EventAssignments.Insert(0, eventAssignmentGuiModel);
            // Going through the setter subscribes the handler and, because the event is being
            // edited, marks the assignment as editing and adds its first blank condition.
            SelectedAssignment = eventAssignmentGuiModel;
            eventConfigViewModel.IsDirty = true;
        }

        private bool CanCancelEventTriggers(EventConfigViewModel eventconfigViewModel)
        {
            return selectedEvent?.IsEditing ?? false;
        }

        private void CancelEventTriggers(EventConfigViewModel eventConfigurationViewModel)
        {
            // Ends edit mode locally and delegates restoring the event to the parent's cancel
            // command. It then clears the three fault keys that a save may have registered.
            selectedEvent.IsEditing = false;
            eventConfigViewModel.CancelEventCommand.Execute(eventConfigViewModel.SelectedEvent);
            eventConfigurationViewModel.ServiceFaultInfoHandler.RemoveFault("UserAssignmentsServiceFault");
            eventConfigurationViewModel.ServiceFaultInfoHandler.RemoveFault("SaveAssignmentsServiceFault");
            eventConfigurationViewModel.ServiceFaultInfoHandler.RemoveFault("UnknownException");
            UpdateButtons();
        }

        private bool CanSaveEventTriggers(EventConfigViewModel eventConfigurationViewModel)
        {
            return selectedEvent?.IsEditing ?? false;
        }

        private void SaveEventTriggers(EventConfigViewModel eventConfigurationViewModel)
        {
            // validate all assignments
            eventConfigurationViewModel.SelectedEvent.EventAssignments.ForEach(e => e.Validate());

            // if there's errors, return
            if (eventConfigurationViewModel.SelectedEvent.EventAssignments.Any(e => e.HasErrors) ||
                eventConfigurationViewModel.SelectedEvent.EventAssignments.Any(e =>
                    e.EventConditions.Any(c => c.HasErrors)))
            {
                // Errors stop the save here without a dialog; they are left on the models'
                // HasErrors state.
                return;
            }

            // Saving deletions of persisted items needs confirmation, with No as the default.
            // Declining, or a null result, runs the cancel command, which discards all pending
            // edits, not only the deletions.
            if (hasDeletedItems)
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    resourceManager,
                    "Integrations.Confirmation.DeleteAltersMedicalDeviceOperation.Title",
                    "Integrations.Confirmation.DeleteAltersMedicalDeviceOperation.Statement",
                    "Integrations.Confirmation.DeleteAltersMedicalDeviceOperation.Question",
                    result =>
                    {
                        if (result != null && result.Value)
                        {
                            DoSaveEventTriggers(eventConfigurationViewModel);
                        }
                        else
                        {
                            CancelEventTriggersCommand.Execute(eventConfigViewModel);
                        }
                    },
                    ConfirmationViewModel.DefaultButton.No);
            }
            else
            {
                DoSaveEventTriggers(eventConfigurationViewModel);
            }
        }

        private void DoSaveEventTriggers(EventConfigViewModel eventConfigurationViewModel)
        {
            // Busy is published as true here and set back to false in the continuation, whether
            // the save succeeds or fails.
            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);
            foreach (var assignment in eventConfigurationViewModel.SelectedEvent.EventAssignments)
            {
                // Strips blank conditions before conversion, so the blank row kept during editing
                // is not sent.
                RemoveEmptyAssignmentConditions(assignment);
            }

            // The fault callback tries the three handlers in order. Because of ||, it stops at the
            // first one that returns true, and each registers its own fault key.
            AlarmManagementFacade.Instance.SaveEventAssignments(
                eventConfigurationViewModel.SelectedEvent.EventAssignments.Select(e =>
                    EventAssignmentGuiConverter.Convert(e)),
                eventConfigurationViewModel.SelectedEvent.Id, eventConfigurationViewModel.SelectedIntegration,
                exception =>
                    ServiceFaultHelper.HandleEventManagerFault("SaveAssignmentsServiceFault", exception,
                        eventConfigurationViewModel.ServiceFaultInfoHandler, resourceManager) ||
                    ServiceFaultHelper.HandlerUserAssignmentsFault("UserAssignmentsServiceFault", exception,
                        eventConfigurationViewModel.ServiceFaultInfoHandler, resourceManager) ||
                    ServiceFaultHelper.HandleUnknownException("UnknownException", exception,
                        eventConfigurationViewModel.ServiceFaultInfoHandler, resourceManager)).ContinueWith(task =>
                            {
                                // Runs on the captured synchronization context. On success it
                                // clears the fault keys, replaces the assignments with the ones
                                // the facade returned, clears IsDirty and ends edit mode. On any
                                // other outcome the edit state and local data are kept, so the
                                // user can retry.
                                UpdateButtons();

                                if (task.Status == TaskStatus.RanToCompletion)
                                {
                                    eventConfigurationViewModel.ServiceFaultInfoHandler.RemoveFault(
                                        "SaveAssignmentsServiceFault");
                                    eventConfigurationViewModel.ServiceFaultInfoHandler.RemoveFault(
                                        "UserAssignmentsServiceFault");
                                    eventConfigurationViewModel.ServiceFaultInfoHandler.RemoveFault(
                                        "UnknownException");
                                    eventConfigViewModel.SelectedEvent.EventAssignments.Clear();
                                    eventConfigurationViewModel.SelectedEvent.EventAssignments.AddRange(
                                        task.Result.Select(e => EventAssignmentGuiConverter.Convert(e)));
                                    eventConfigurationViewModel.IsDirty = false;
                                    selectedEvent.IsEditing = false;
                                }

                                RecalculateNumberOfConditions();
                                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);

                                // Any status other than RanToCompletion, whether faulted or
                                // canceled, picks the error strings and the alert icon for the
                                // dialog.
                                var titleResourceString = task.Status == TaskStatus.RanToCompletion
                                ? "Integrations.Event.Configuration.Triggers.Saved.Title"
                                : "Integrations.Event.Configuration.Triggers.Save.Error.Title";
                                var infoResourceString = task.Status == TaskStatus.RanToCompletion
                                    ? "Integrations.Event.Configuration.Triggers.Saved.Info"
                                    : "Integrations.Event.Configuration.Triggers.Save.Error.Info";
                                var iconType = task.Status == TaskStatus.RanToCompletion
                                    ? ModalDialogIconType.OkCircle
                                    : ModalDialogIconType.Alert;
                                CommonDialogHelpers.ShowInformationDialog(resourceManager, titleResourceString,
                                    infoResourceString, iconType);
                            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void RemoveEmptyAssignmentConditions(EventAssignmentGuiModel assignment)
        {
            // Walks backwards so removing an item does not shift the positions still to be
            // visited. For example, with a count of 3 the loop checks i = 2, 1, 0 and acts on the
            // item obtained through IndexOf(i).
            for (var i = assignment.EventConditions.Count - 1; i >= 0; i--)
            {
                if (assignment.EventConditions.IndexOf(i).IsEmpty())
                {
                    assignment.EventConditions.Remove(assignment.EventConditions.IndexOf(i));
                }
            }
        }

        private bool CanDeleteTriggerCondition(EventConditionGuiModel eventConditionModel)
        {
            // Always enabled, so a condition can be deleted even outside edit mode.
            return true;
        }

        private void DeleteTriggerCondition(EventConditionGuiModel eventConditionModel)
        {
            // A nonzero Id marks the condition as persisted, which sets the flag so that save asks
            // for confirmation. For example, deleting the blank row from conditions A and blank
            // leaves only A, which is not blank, so a new blank row is appended.
            eventConfigViewModel.IsDirty = true;
            if (eventConditionModel.Id != 0)
            {
                hasDeletedItems = true;
            }

            SelectedAssignment.EventConditions.Remove(eventConditionModel);
            AddNewConditionIfNecessary();
            RecalculateNumberOfConditions();
        }

        private bool CanDeleteEventTrigger(EventConfigViewModel eventAssignmentModel)
        {
            return true;
        }

        private void DeleteEventTrigger(EventConfigViewModel eventConfigurationViewModel)
        {
            //if it has an Id it's been created previously, show confirmation dialog
            if (selectedAssignment.Id != 0)
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                    resourceManager,
                    "Integrations.Confirmation.DeleteEventTrigger.Title",
                    "Integrations.Confirmation.DeleteEventTrigger.Statement",
                    "Integrations.Confirmation.DeleteEventTrigger.Question",
                    result =>
                    {
                        if (result != null && result.Value)
                        {
                            selectedEvent.EventAssignments.Remove(SelectedAssignment);
                            eventConfigurationViewModel.IsDirty = true;
                            hasDeletedItems = true;
                        }
                    },
                    ConfirmationViewModel.DefaultButton.No);
            }
            else
            {
                selectedEvent.EventAssignments.Remove(SelectedAssignment);
            }
        }
    }
}
