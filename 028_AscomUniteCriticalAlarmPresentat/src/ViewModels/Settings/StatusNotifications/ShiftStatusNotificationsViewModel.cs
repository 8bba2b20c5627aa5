/*
 * Holds the editable shift-status notification settings: which assignment roles receive the
 * message, the message template and its priority. Each edited value is compared with a backup
 * copy, and after every change Refresh recomputes validation, IsDirty and the Save and Cancel
 * command states. LoadAssignmentRoles supplies the role list and the saved receiver selection.
 * HandleSettingsNotification applies a pushed priority or template and makes it the new backup.
 * Save passes the dirty flags to the parent shell, then moves the values it sent into the backup,
 * and Reset restores every field from the saved state.
 */
using Prism.Commands;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Models;
using IdNameModel = Ascom.Unite.Presentation.Models.IdNameModel;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications
{
    public class ShiftStatusNotificationsViewModel : ValidationObject, IStatusNotificationSetting
    {
        /// <summary>
        /// Serializes HandleSettingsNotification so a pushed change runs its Reset, assign and
        /// backup steps as one unit.
        /// </summary>
        private readonly object lockObj = new object();

        private ObservableCollection<IdNameModel> shiftStatusReceivers;
        private ObservableCollection<int> selectedShiftStatusReceivers;
        private WorkShiftSettingsShellViewModel parent;
        private string statusMessageTemplate;
        /// <summary>
        /// The two backup fields hold the last saved or pushed template and priority; IsDirty
        /// compares the live fields against them.
        /// </summary>
        private string statusMessageTemplateBak;

        private int messagePriority;
        private int messagePriorityBak;
        
        /// <summary>
        /// Role list from the last LoadAssignmentRoles call; the saved receiver selection is the
        /// roles whose IsShiftStatusNotificationReceiver is set. It stays null until the first
        /// load, so Reset needs that load to have run.
        /// </summary>
        private IEnumerable<AssignmentRoleModel> assignmentRoles;

        public ShiftStatusNotificationsViewModel(WorkShiftSettingsShellViewModel parent)
        {
            this.parent = parent;
            shiftStatusReceivers = new ObservableCollection<IdNameModel>();
            selectedShiftStatusReceivers = new ObservableCollection<int>();
            // Adding or removing a receiver id re-runs Refresh, so IsDirty and the command states
            // follow the selection.
            SelectedShiftStatusReceivers.CollectionChanged += (obj, args) => Refresh();

            // Save is enabled only with unsaved changes and no validation errors; Cancel needs
            // only unsaved changes.
            SaveCommand = new DelegateCommand(Save, () => IsDirty && !HasErrors);
            CancelCommand = new DelegateCommand(Reset, () => IsDirty);
        }

        /// <summary>
        /// Listed from highest to lowest; Id is the value stored in MessagePriority. A new array is
        /// built on every read.
        /// </summary>
        public static IEnumerable<IdNameModel> AvailableMessagePriorities =>
            new[]
            {
                new IdNameModel {Id = 2, Name = "High"},
                new IdNameModel {Id = 1, Name = "Medium"},
                new IdNameModel {Id = 0, Name = "Low"},
            };

        public DelegateCommand SaveCommand { get; }
        public DelegateCommand CancelCommand { get; }

        public bool IsDirty => IsDirtyRoleSelection
                               || statusMessageTemplate != statusMessageTemplateBak
                               || messagePriority != messagePriorityBak;

        /// <summary>
        /// Compares the selected receiver ids with the ids the loaded roles mark as receivers,
        /// ignoring order and duplicates; e.g. roles marked {3, 7} against selection [7, 3] are not
        /// dirty, but against [3] they are. Before any roles are loaded it reports false.
        /// </summary>
        private bool IsDirtyRoleSelection
        {
            get
            {
                if (this.assignmentRoles != null)
                {
                    var selectedRoles =
                        this.assignmentRoles
                            .Where(ar => ar.IsShiftStatusNotificationReceiver)
                            .Select(x => x.Id)
                            .ToHashSet();

                    return !selectedRoles.SetEquals(SelectedShiftStatusReceivers);
                }

                return false;
            }
        }

        public string StatusMessageTemplate
        {
            get => statusMessageTemplate;
            set
            {
                statusMessageTemplate = value;
                OnPropertyChanged(() => StatusMessageTemplate);
                Refresh();
            }
        }

        public int MessagePriority
        {
            get => messagePriority;
            set
            {
                messagePriority = value;
                OnPropertyChanged(() => MessagePriority);
                Refresh();
            }
        }

        public ObservableCollection<IdNameModel> ShiftStatusReceivers => shiftStatusReceivers;

        public ObservableCollection<int> SelectedShiftStatusReceivers
        {
            get => selectedShiftStatusReceivers;
            set
            {
                selectedShiftStatusReceivers = value;
                OnPropertyChanged(() => SelectedShiftStatusReceivers);
                Refresh();
            }
        }

        /// <summary>
        /// Restores the selection from the roles' receiver flags and the priority and template from
        /// their backups, which leaves IsDirty false.
        /// </summary>
        public void Reset()
        {
            SelectedShiftStatusReceivers.Clear();
            SelectedShiftStatusReceivers.AddRange(assignmentRoles
                                                      .Where(ar => ar.IsShiftStatusNotificationReceiver)
                                                      .Select(ar => ar.Id));
            
            MessagePriority = messagePriorityBak;
            StatusMessageTemplate = statusMessageTemplateBak;
            
            Refresh();
        }

        /// <summary>
        /// Returns true only when the notification carries a non-null value for this area's
        /// priority or template key. A matching key with a null value falls through and returns
        /// false.
        /// </summary>
        public bool HandleSettingsNotification(SettingsNotification not, int assignmentAreaId)
        {
            lock (lockObj)
            {
                if (not.Key == Constants.AssignApplication.GetAssignmentAreaSettingsKey(
                        assignmentAreaId,
                        "StatusNotifications.ShiftStatusMessagePriority"))
                {
                    if (not.IntValue != null)
                    {
                        // Reset first discards local edits. The pushed value is then applied and
                        // backed up, so it does not count as dirty.
                        Reset();
                        MessagePriority = not.IntValue.Value;
                        BackupSettings();
                        return true;
                    }
                }

                if (not.Key == Constants.AssignApplication.GetAssignmentAreaSettingsKey(
                        assignmentAreaId,
                        "StatusNotifications.ShiftStatusMessageTemplate"))
                {
                    if (not.StringValue != null)
                    {
                        Reset();
                        StatusMessageTemplate = not.StringValue;
                        BackupSettings();
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true when the user had unsaved receiver edits and the new roles either change
        /// which roles are saved receivers or no longer contain a selected id. The caller treats
        /// that result as an overwrite.
        /// </summary>
        public bool LoadAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoleModels)
        {
            var oldSelectedRoleIds = assignmentRoles
                                        ?.Where(s => s.IsShiftStatusNotificationReceiver)
                                        .Select(s => s.Id)
                                        .ToHashSet()
                                     ?? new HashSet<int>();

            var newSelectedRoleIds = assignmentRoleModels
                                        ?.Where(s => s.IsShiftStatusNotificationReceiver)
                                        .Select(s => s.Id)
                                        .ToHashSet()
                                     ?? new HashSet<int>();

            // Read against the old roles, before assignmentRoles is replaced below.
            var oldIsDirty = IsDirtyRoleSelection;

            var itGotEditedRoles = !oldSelectedRoleIds.SetEquals(newSelectedRoleIds);

            // True when a selected id is missing from the new roles; e.g. selection [4] against
            // new role ids {1, 2}.
            var selectedRolesDeleted = !SelectedShiftStatusReceivers.All(
                                            ss => assignmentRoleModels.Any(ar => ar.Id == ss));

            var selectionHasBeenChanged = IsDirtyRoleSelection && (itGotEditedRoles || selectedRolesDeleted);

            this.assignmentRoles = assignmentRoleModels ?? new List<AssignmentRoleModel>();

            ShiftStatusReceivers.Clear();
            // Location roles are listed with an "All " prefix; e.g. a Location role named Ward A
            // appears as "All Ward A".
            ShiftStatusReceivers.AddRange(this.assignmentRoles
                                              .Select(
                                                  rm => new IdNameModel
                                                  {
                                                      Id = rm.Id,
                                                      Name = rm.AssignmentRoleType == AssignmentRoleTypeEnumModel.Location
                                                          ? "All " + rm.Name
                                                          : rm.Name
                                                  }));
            
            // The selection is rebuilt from the new roles when there were no local edits, or when
            // those edits are being overwritten. Otherwise the user's pending receiver edits are
            // kept.
            if (selectionHasBeenChanged || !oldIsDirty)
            {
                SelectedShiftStatusReceivers.Clear();
                SelectedShiftStatusReceivers.AddRange(newSelectedRoleIds);
            }

            return selectionHasBeenChanged;
        }

        /// <summary>
        /// Both rules are re-checked on every Refresh: the template must not be empty or
        /// whitespace, and it must not exceed 5000 characters.
        /// </summary>
        private void Validate()
        {
            ValidateCondition(
                () => string.IsNullOrWhiteSpace(StatusMessageTemplate),
                () => StatusMessageTemplate,
                "Cannot be empty");

            ValidateCondition(
                () => StatusMessageTemplate?.Length > 5000,
                () => StatusMessageTemplate,
                "Cannot be more than 5000 characters");
        }

        /// <summary>
        /// async void: an exception thrown by the parent save is not seen by the caller. The dirty
        /// flags are worked out before the await, so only fields that were changed are sent. The
        /// values sent become the backup after the save finishes.
        /// </summary>
        private async void Save()
        {
            var isMessagePriorityDirty = messagePriority != messagePriorityBak;
            var isMessageTemplateDirty = StatusMessageTemplate != statusMessageTemplateBak;
            var savedMessagePriority = MessagePriority;
            var savedStatusMessageTemplate = StatusMessageTemplate;
            
            await parent.SaveShiftStatusNotifications(isMessagePriorityDirty, isMessageTemplateDirty);
            
            messagePriorityBak = savedMessagePriority;
            statusMessageTemplateBak = savedStatusMessageTemplate;
            
            Refresh();
        }

        /// <summary>
        /// Validation runs first so HasErrors is current when the commands re-query their
        /// can-execute predicates.
        /// </summary>
        private void Refresh()
        {
            Validate();
            OnPropertyChanged(() => IsDirty);
            SaveCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Makes the current priority and template the saved baseline. The receiver baseline comes
        /// from assignmentRoles instead.
        /// </summary>
        internal void BackupSettings()
        {
            messagePriorityBak = MessagePriority;
            statusMessageTemplateBak = StatusMessageTemplate;
        }
    }
}
