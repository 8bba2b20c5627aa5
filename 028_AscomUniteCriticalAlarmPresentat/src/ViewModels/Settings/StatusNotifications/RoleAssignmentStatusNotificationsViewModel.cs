/*
 * Edits three role-assignment message settings for one assignment area: a priority, and the
 * templates sent when a role is gained or lost. Each value has a backup copy that holds the last
 * saved or notified state. IsDirty compares the values with their backups. Every property set runs
 * Refresh, which revalidates and re-queries the Save and Cancel commands. Save passes change flags
 * to the parent shell and then moves the backups to the values that were sent, while Cancel copies
 * the backups back. HandleSettingsNotification applies a value arriving from outside: it discards
 * local edits first, then makes the result the new baseline.
 */
using System;
using System.Collections.Generic;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Commands;
using Constants = Ascom.Unite.Services.DataContracts.Constants;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications
{
    public class RoleAssignmentStatusNotificationsViewModel : ValidationObject, IStatusNotificationSetting
    {
        private WorkShiftSettingsShellViewModel parent;
        private int assignmentMessagePriority;
        private string gettingAssignmentMessageTemplate;
        private string losingAssignmentMessageTemplate;
        /// <summary>
        /// These are the baseline copies of the three editable values. Only BackupSettings, which
        /// HandleSettingsNotification calls, and Save ever change them.
        /// </summary>
        private int assignmentMessagePriorityBak;
        private string gettingAssignmentMessageTemplateBak;
        private string losingAssignmentMessageTemplateBak;
        private string substitutionToolTip;
        private string notificationToolTip;
        /// <summary>
        /// Serializes HandleSettingsNotification calls so one notification's reset, apply and
        /// backup steps cannot interleave with another's; Save and the setters do not take this
        /// lock.
        /// </summary>
        private readonly object lockObj = new object();

        public RoleAssignmentStatusNotificationsViewModel(WorkShiftSettingsShellViewModel parent)
        {
            this.parent = parent;
            // The parent's strategy is read only here, so both tooltips reflect the strategy as it
            // was at construction.
            NotificationToolTip = parent.Strategy == WorkShiftStrategy.RoleBasedScheduling
                                      ? "Definition of messages regarding assignment changes to Mandatory roles."
                                      : "Definition of messages regarding assignment changes to Mandatory and System Status Notification receiver roles.";

            SubstitutionToolTip = parent.Strategy == WorkShiftStrategy.RoleBasedScheduling
                                      ? "Add the tags <role> and/or <organization> if the assigned role and/or organization name should be included in the message."
                                      : "Add the tags <role> and/or <unit> if the assigned role and/or unit name should be included in the message.";

            // Save needs a difference from the baseline and no validation errors, while Cancel
            // needs only a difference; Refresh re-queries both predicates.
            SaveCommand = new DelegateCommand(Save, () => { return IsDirty && !HasErrors; });
            CancelCommand = new DelegateCommand(Reset, () => IsDirty);
        }

        /// <summary>
        /// Builds a new two-entry array on every read, listing Medium (Id 1) before Low (Id 0).
        /// </summary>
        public static IEnumerable<IdNameModel> AvailableMessagePriorities => new[]
                                                         {
                                                             new IdNameModel { Id = 1, Name = "Medium" },
                                                             new IdNameModel { Id = 0, Name = "Low" }
                                                         };

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand CancelCommand { get; set; }

        public int AssignmentMessagePriority
        {
            get
            {
                return assignmentMessagePriority;
            }

            set
            {
                // Each editable setter stores, notifies and then calls Refresh, so any set,
                // including one from Reset, revalidates and re-queries both commands.
                assignmentMessagePriority = value;
                OnPropertyChanged(() => AssignmentMessagePriority);
                Refresh();
            }
        }

        public string GettingAssignmentMessageTemplate
        {
            get
            {
                return gettingAssignmentMessageTemplate;
            }

            set
            {
                gettingAssignmentMessageTemplate = value;
                OnPropertyChanged(() => GettingAssignmentMessageTemplate);
                Refresh();
            }
        }

        public string LosingAssignmentMessageTemplate
        {
            get
            {
                return losingAssignmentMessageTemplate;
            }

            set
            {
                losingAssignmentMessageTemplate = value;
                OnPropertyChanged(() => LosingAssignmentMessageTemplate);
                Refresh();
            }
        }

        public string NotificationToolTip
        {
            get
            {
                return notificationToolTip;
            }

            set
            {
                notificationToolTip = value;
                OnPropertyChanged(() => NotificationToolTip);
            }
        }

        public string SubstitutionToolTip
        {
            get
            {
                return substitutionToolTip;
            }

            set
            {
                substitutionToolTip = value;
                OnPropertyChanged(() => SubstitutionToolTip);
            }
        }

        public bool IsDirty
        {
            get
            {
                // Strings compare by value, so text restored to its saved form counts as clean;
                // null and an empty string differ, so a template that was null becomes dirty once
                // it is set to an empty string.
                return assignmentMessagePriorityBak != assignmentMessagePriority ||
                       gettingAssignmentMessageTemplateBak != gettingAssignmentMessageTemplate ||
                       losingAssignmentMessageTemplateBak != losingAssignmentMessageTemplate;
            }
        }

        public void BackupSettings()
        {
            // Takes the current values as the baseline without calling Refresh, so IsDirty changes
            // but no CanExecuteChanged is raised from here.
            assignmentMessagePriorityBak = assignmentMessagePriority;
            gettingAssignmentMessageTemplateBak = gettingAssignmentMessageTemplate;
            losingAssignmentMessageTemplateBak = losingAssignmentMessageTemplate;
        }

        public void Reset()
        {
            // Goes through the setters, so each restored value runs its own Refresh.
            AssignmentMessagePriority = assignmentMessagePriorityBak;
            GettingAssignmentMessageTemplate = gettingAssignmentMessageTemplateBak;
            LosingAssignmentMessageTemplate = losingAssignmentMessageTemplateBak;
        }

        public bool HandleSettingsNotification(SettingsNotification not, int assignmentAreaId)
        {
            // Each branch builds the full key from the area id and a fixed suffix. A matching key
            // with a null value does not return but falls through to the remaining checks.
            lock (lockObj)
            {
                // Priority
                if (not.Key ==
                    Constants.AssignApplication.GetAssignmentAreaSettingsKey(
                        assignmentAreaId,
                        $"StatusNotifications.RoleAssignmentMessagePriorityKey"))
                {
                    if (not.IntValue != null)
                    {
                        // Reset discards unsaved edits to all three values before the notified one
                        // is applied, and BackupSettings then marks the result clean. For example,
                        // with a template edit pending, a priority notification reverts that
                        // template to its baseline and adopts the new priority.
                        Reset();
                        AssignmentMessagePriority = not.IntValue.Value;
                        BackupSettings();
                        return true;
                    }
                }

                // Get role
                if (not.Key ==
                    Constants.AssignApplication.GetAssignmentAreaSettingsKey(
                        assignmentAreaId,
                        "StatusNotifications.GetRoleStatusMessageTemplate"))
                {
                    if (not.StringValue != null)
                    {
                        Reset();
                        GettingAssignmentMessageTemplate = not.StringValue;
                        BackupSettings();
                        return true;
                    }
                }

                // Lose role
                if (not.Key ==
                    Constants.AssignApplication.GetAssignmentAreaSettingsKey(
                        assignmentAreaId,
                        "StatusNotifications.LoseRoleStatusMessageTemplate"))
                {
                    if (not.StringValue != null)
                    {
                        Reset();
                        LosingAssignmentMessageTemplate = not.StringValue;
                        BackupSettings();
                        return true;
                    }
                }

                // Reached when no branch applied a value, because the key matched none or the
                // matching value was null.
                return false;
            }
        }

        private async void Save()
        {
            // Flags and values are captured before the await, so they describe the state when the
            // save was triggered. Edits made while the save is pending stay dirty: saving "A" and
            // then typing "B" leaves the baseline at "A" and IsDirty true.
            var priorityChanged = assignmentMessagePriority != assignmentMessagePriorityBak;
            var gettingChanged = gettingAssignmentMessageTemplate != gettingAssignmentMessageTemplateBak;
            var losingChanged = losingAssignmentMessageTemplate != losingAssignmentMessageTemplateBak;
            var savedPriority = assignmentMessagePriority;
            var savedGetting = gettingAssignmentMessageTemplate;
            var savedLosing = losingAssignmentMessageTemplate;

            await parent.SaveRoleStatusNotifications(priorityChanged, gettingChanged, losingChanged);
            // The baseline becomes the values sent, only after the awaited save returns. If the
            // save throws, it is never reached, and the exception escapes the async void method.
            assignmentMessagePriorityBak = savedPriority;
            gettingAssignmentMessageTemplateBak = savedGetting;
            losingAssignmentMessageTemplateBak = savedLosing;
            // Re-queries the commands against the new baseline.
            Refresh();
        }

        /// <summary>
        /// Each condition describes the failing case and is paired with the property it flags and
        /// the message to show. A null template passes the length checks, because the lifted
        /// comparison null &gt; 5000 is false, so only the empty check catches it.
        /// </summary>
        private void Validate()
        {
            // Getting
            ValidateCondition(
                           () => string.IsNullOrWhiteSpace(GettingAssignmentMessageTemplate),
                           () => GettingAssignmentMessageTemplate,
                           "Cannot be empty");

            // Losing
            ValidateCondition(
                           () => string.IsNullOrWhiteSpace(LosingAssignmentMessageTemplate),
                           () => LosingAssignmentMessageTemplate,
                           "Cannot be empty");

            // Getting
            ValidateCondition(
                           () => GettingAssignmentMessageTemplate?.Length > 5000,
                           () => GettingAssignmentMessageTemplate,
                           "Cannot be more than 5000 characters");

            // Losing
            ValidateCondition(
                           () => LosingAssignmentMessageTemplate?.Length > 5000,
                           () => LosingAssignmentMessageTemplate,
                           "Cannot be more than 5000 characters");
        }

        private void Refresh()
        {
            // Validation runs before the commands are re-queried, so Save's predicate is evaluated
            // after this edit's errors are recorded.
            Validate();
            SaveCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Ignores the roles passed in and always returns false.
        /// </summary>
        public bool LoadAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoleModels)
        {
            return false;
        }
    }
}
