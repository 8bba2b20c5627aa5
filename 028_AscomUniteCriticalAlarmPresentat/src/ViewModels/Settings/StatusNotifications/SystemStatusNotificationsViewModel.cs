/*
 * View model for the system status notification settings of an assignment area: whether mobile
 * devices receive them, the minimum number of assigned receivers, the NotifyIfLessThan threshold
 * and which dual-mode receiver roles are selected. Each scalar has a Bak copy holding the last
 * saved or received value. IsDirty compares current values against those copies and against the
 * role flags loaded by LoadAssignmentRoles. Most changes go through Refresh, which validates and
 * re-evaluates SaveCommand (dirty and error-free) and CancelCommand (dirty). Save passes the dirty
 * flags to the parent shell, HandleSettingsNotification applies pushed values, and Reset returns
 * everything to the baseline.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Models;
using IdNameModel = Ascom.Unite.Presentation.Models.IdNameModel;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications
{
    public class SystemStatusNotificationsViewModel : ValidationObject, IStatusNotificationSetting
    {
        /// <summary>
        /// Taken only in HandleSettingsNotification, so notifications are applied one at a time.
        /// </summary>
        private readonly object lockObj = new object();

        public DelegateCommand SaveCommand { get; }
        public DelegateCommand CancelCommand { get; }

        private bool useMobileDevicesForSystemStatusNotifications = false;
        private bool useMobileDevicesForSystemStatusNotificationsBak = false;

        public bool UseMobileDevicesForSystemStatusNotifications
        {
            get => useMobileDevicesForSystemStatusNotifications;
            set
            {
                // Turning the option off while the saved value is on needs confirmation. On
                // confirm, the value is validated and saved at once through SaveCommand; on
                // decline or a null result, the field stays unchanged. Every other change applies
                // directly, including any Reset or notification where the value equals the backup.
                if (useMobileDevicesForSystemStatusNotificationsBak && !value)
                {
                    CommonDialogHelpers.ShowConfirmationDialog(
                        "Warning",
                        "Mobile devices will not receive notifications about the system status if this option is disabled.",
                        "Do you want to continue?",
                        (proceed) =>
                        {
                            if (proceed.HasValue && proceed.Value)
                            {
                                useMobileDevicesForSystemStatusNotifications = value;
                                OnPropertyChanged(() => IsDirty);
                                Validate();
                                OnPropertyChanged(() => UseMobileDevicesForSystemStatusNotifications);
                                SaveCommand.Execute();
                            }
                        });
                }
                else
                {
                    useMobileDevicesForSystemStatusNotifications = value;
                    OnPropertyChanged(() => UseMobileDevicesForSystemStatusNotifications);
                    Refresh();
                }
            }
        }

        private int minAssignedReceivers = 0;
        private int minAssignedReceiversBak = 0;

        public int MinAssignedReceivers
        {
            get => minAssignedReceivers;
            set
            {
                minAssignedReceivers = value;
                OnPropertyChanged(() => MinAssignedReceivers);
                Refresh();
            }
        }

        private int notifyIfLessThan;
        private int notifyIfLessThanBak;

        public int NotifyIfLessThan
        {
            get => notifyIfLessThan;
            set
            {
                notifyIfLessThan = value;
                OnPropertyChanged(() => NotifyIfLessThan);
                Refresh();
            }
        }

        public bool IsDirty
        {
            // True when any of the three scalars differs from its backup, or when the role
            // selection differs from the loaded receiver flags.
            get => IsDirtyRoleSelection ||
                   useMobileDevicesForSystemStatusNotifications != useMobileDevicesForSystemStatusNotificationsBak ||
                   MinAssignedReceivers != minAssignedReceiversBak ||
                   NotifyIfLessThan != notifyIfLessThanBak;
        }

        private bool IsDirtyRoleSelection
        {
            // False until roles are loaded. After that the comparison is done as sets, so order
            // and duplicates in the selection do not matter.
            get => unitAssignmentRoles != null
            && !new HashSet<int>(unitAssignmentRoles
                                .Where(ua => ua.IsSystemStatusNotificationReceiver)
                                .Select(ua => ua.Id))
                .SetEquals(SelectedSystemStatusReceivers);
        }


        private string statusNotificationsSelectErrorMessage;
        private bool isSelectedEnoughReceivers = false;
        private readonly ObservableCollection<IdNameModel> systemStatusReceivers;
        private ObservableCollection<int> selectedSystemStatusReceivers;

        public string StatusNotificationsSelectErrorMessage
        {
            get => statusNotificationsSelectErrorMessage;
            set
            {
                statusNotificationsSelectErrorMessage = value;
                OnPropertyChanged(() => StatusNotificationsSelectErrorMessage);
            }
        }

        public bool IsSelectedEnoughReceivers
        {
            get => isSelectedEnoughReceivers;
            set
            {
                isSelectedEnoughReceivers = value;
                OnPropertyChanged(() => IsSelectedEnoughReceivers);
            }
        }

        public ObservableCollection<IdNameModel> SystemStatusReceivers => systemStatusReceivers;

        public ObservableCollection<int> SelectedSystemStatusReceivers
        {
            get => selectedSystemStatusReceivers;
            set
            {
                selectedSystemStatusReceivers = value;
                OnPropertyChanged(() => SelectedSystemStatusReceivers);
                Refresh();
            }
        }

        private readonly WorkShiftSettingsShellViewModel parent;
        private IEnumerable<AssignmentRoleModel> unitAssignmentRoles;

        public SystemStatusNotificationsViewModel(WorkShiftSettingsShellViewModel parent)
        {
            this.parent = parent;

            systemStatusReceivers = new ObservableCollection<IdNameModel>();
            selectedSystemStatusReceivers = new ObservableCollection<int>();

            // Additions and removals on the selection re-run validation, so the receiver count
            // check follows the user's picks.
            SelectedSystemStatusReceivers.CollectionChanged += (obj, args) =>
            {
                Refresh();
            };

            // CanExecute is evaluated on demand; Refresh and Reset raise CanExecuteChanged after
            // changes so bound buttons update.
            SaveCommand = new DelegateCommand(Save, () => IsDirty && !HasErrors);
            CancelCommand = new DelegateCommand(Reset, () => IsDirty);
        }

        public void Reset()
        {
            // Because the setter receives the backup value, it never takes the confirmation branch
            // here.
            useMobileDevicesForSystemStatusNotifications = useMobileDevicesForSystemStatusNotificationsBak;
            UseMobileDevicesForSystemStatusNotifications = useMobileDevicesForSystemStatusNotificationsBak;
            MinAssignedReceivers = minAssignedReceiversBak;
            NotifyIfLessThan = notifyIfLessThanBak;

            // Rebuilds the selection from the receiver flags of the loaded roles, so it relies on
            // LoadAssignmentRoles having set unitAssignmentRoles. Clear raises CollectionChanged,
            // which runs Refresh.
            SelectedSystemStatusReceivers.Clear();
            SelectedSystemStatusReceivers.AddRange(unitAssignmentRoles
                                                   .Where(s => s.IsSystemStatusNotificationReceiver)
                                                   .Select(s => s.Id));

            OnPropertyChanged(() => IsDirty);
            SaveCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Replaces the offered roles and decides whether the user's unsaved role selection
        /// survives. Example: loaded flags are {1} and the user selected {1,2}. If the new roles
        /// flag {1,3}, the settings differ, the selection becomes {1,3} and true is returned. If
        /// they still flag {1} and roles 1 and 2 are still present, {1,2} is kept and false is
        /// returned.
        /// </summary>
        public bool LoadAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoleModels)
        {
            var prevSettings = assignmentRoleModels?.Where(s => s.IsSystemStatusNotificationReceiver
                                                        && s.AssignmentRoleType == AssignmentRoleTypeEnumModel.DualModeNotificationReceiver)
                                                   .Select(s => s.Id).ToHashSet()
                                              ?? new HashSet<int>();

            var unitSelection = unitAssignmentRoles?.Where(s => s.IsSystemStatusNotificationReceiver)
                                                       .Select(s => s.Id).ToHashSet()
                                                  ?? new HashSet<int>();

            // These values are computed against the previous unitAssignmentRoles, so they must be
            // read before it is replaced below.
            var wasResetNeeded = IsDirtyRoleSelection;
            var settingsAreNewer = !prevSettings.SetEquals(unitSelection);
            var selectionsAreStale = !SelectedSystemStatusReceivers.All(ss => assignmentRoleModels.Any(ar => ar.Id == ss));
            var shouldReset = IsDirtyRoleSelection && (settingsAreNewer || selectionsAreStale);

            // Only dual-mode notification receiver roles can be offered, matching how prevSettings
            // was built.
            unitAssignmentRoles = assignmentRoleModels?.Where(ar => ar.AssignmentRoleType == AssignmentRoleTypeEnumModel.DualModeNotificationReceiver)
                                                      .ToList()
                             ?? new List<AssignmentRoleModel>();
            SystemStatusReceivers.Clear();
            SystemStatusReceivers.AddRange(unitAssignmentRoles.Select(ua => new IdNameModel { Id = ua.Id, Name = ua.Name }));



            // Without pending role edits, the selection simply follows the new flags; with pending
            // edits, it is replaced only when shouldReset is true.
            if (shouldReset || !wasResetNeeded)
            {
                SelectedSystemStatusReceivers.Clear();
                SelectedSystemStatusReceivers.AddRange(prevSettings);
            }


            // True tells the caller that pending role edits were discarded.
            return shouldReset;
        }

        private void Validate()
        {
            // The range rules apply only while mobile devices are enabled. When disabled every
            // condition is false, so ValidateCondition removes any earlier message.
            ValidateCondition(
                () => UseMobileDevicesForSystemStatusNotifications && MinAssignedReceivers < 3,
                () => MinAssignedReceivers,
                "Cannot be less than 3");

            ValidateCondition(
                () => UseMobileDevicesForSystemStatusNotifications && MinAssignedReceivers > 10,
                () => MinAssignedReceivers,
                "Cannot be more than 10");

            ValidateCondition(() => UseMobileDevicesForSystemStatusNotifications && NotifyIfLessThan < 2,
                () => NotifyIfLessThan,
                "Cannot be less than 2");

            ValidateCondition(
                () => UseMobileDevicesForSystemStatusNotifications && NotifyIfLessThan > 10,
                () => NotifyIfLessThan,
                "Cannot be more than 10");


            // && binds tighter than ||, so disabled notifications always count as enough. Example:
            // enabled, a minimum of 3 and 2 selected gives false, with the message 2/3 receivers
            // defined.
            IsSelectedEnoughReceivers = (UseMobileDevicesForSystemStatusNotifications &&
                                        SelectedSystemStatusReceivers.Count >= MinAssignedReceivers
                                        || !UseMobileDevicesForSystemStatusNotifications);

            ValidateCondition(
                () => !IsSelectedEnoughReceivers,
                () => IsSelectedEnoughReceivers,
                "Not enough receivers are selected.");

            StatusNotificationsSelectErrorMessage = IsSelectedEnoughReceivers ? null : $"{SelectedSystemStatusReceivers.Count}/{MinAssignedReceivers} receivers defined.";
        }

        /// <summary>
        /// Copies only the three scalars. The role baseline is the flags in unitAssignmentRoles,
        /// which LoadAssignmentRoles refreshes.
        /// </summary>
        public void BackupSettings()
        {
            useMobileDevicesForSystemStatusNotificationsBak = useMobileDevicesForSystemStatusNotifications;
            minAssignedReceiversBak = minAssignedReceivers;
            notifyIfLessThanBak = notifyIfLessThan;
        }

        /// <summary>
        /// Each branch first discards unsaved edits with Reset, then applies the pushed value and
        /// backs it up, so it becomes the baseline and the view is not dirty. Returns true for the
        /// first matching key that carries a value; an unmatched key or a null value returns false.
        /// </summary>
        public bool HandleSettingsNotification(SettingsNotification not, int assignmentAreaId)
        {
            lock (lockObj)
            {
                if (not.Key == Constants.AssignApplication.GetAssignmentAreaSettingsKey(assignmentAreaId, "StatusNotifications.UseMobileDevicesForSystemStatusNotifications"))
                {
                    if (not.BoolValue != null)
                    {
                        Reset();
                        // Setting the backup before the property makes the value equal the backup,
                        // so no confirmation dialog opens.
                        useMobileDevicesForSystemStatusNotificationsBak = not.BoolValue.Value;
                        UseMobileDevicesForSystemStatusNotifications = not.BoolValue.Value;
                        BackupSettings();
                        return true;
                    }
                }

                if (not.Key == Constants.AssignApplication.GetAssignmentAreaSettingsKey(assignmentAreaId, "StatusNotifications.NotifyIfLessThan"))
                {
                    if (not.IntValue != null)
                    {
                        Reset();
                        NotifyIfLessThan = not.IntValue.Value;
                        BackupSettings();
                        return true;
                    }
                }

                if (not.Key == Constants.AssignApplication.GetAssignmentAreaSettingsKey(assignmentAreaId, "StatusNotifications.MinAssignedReceivers"))
                {
                    if (not.IntValue != null)
                    {
                        Reset();
                        MinAssignedReceivers = not.IntValue.Value;
                        BackupSettings();
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Values and dirty flags are captured before the await, so only what was sent becomes the
        /// new baseline; edits made while the save runs stay dirty.
        /// </summary>
        private async void Save()
        {
            var isUseMobileDevicesSettingDirty = UseMobileDevicesForSystemStatusNotifications != useMobileDevicesForSystemStatusNotificationsBak;
            var notifyIfLessThanDirty = NotifyIfLessThan != notifyIfLessThanBak;
            var minAssignedReceiversDirty = MinAssignedReceivers != minAssignedReceiversBak;
            var savedUseMobileDevices = UseMobileDevicesForSystemStatusNotifications;
            var savedNotifyIfLessThan = NotifyIfLessThan;
            var savedMinAssignedReceivers = MinAssignedReceivers;

            await parent.SaveSystemStatusNotifications(
                isUseMobileDevicesSettingDirty,
                notifyIfLessThanDirty,
                minAssignedReceiversDirty);

            useMobileDevicesForSystemStatusNotificationsBak = savedUseMobileDevices;
            notifyIfLessThanBak = savedNotifyIfLessThan;
            minAssignedReceiversBak = savedMinAssignedReceivers;
            // Re-evaluates the commands so Save and Cancel disable once the values match the new
            // backups.
            Refresh();
        }

        /// <summary>
        /// Validation runs first so that HasErrors is current when CanExecuteChanged makes the
        /// commands re-query it.
        /// </summary>
        private void Refresh()
        {
            Validate();
            SaveCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
        }
    }
}
