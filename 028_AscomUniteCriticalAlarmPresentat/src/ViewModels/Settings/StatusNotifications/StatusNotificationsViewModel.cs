/*
 * Groups the system, shift and role-assignment status-notification settings and passes each
 * operation to all three through the IStatusNotificationSetting list. When an incoming setting
 * notification or a role load overwrites unsaved local edits, every section is reset and an
 * information dialog tells the user that the new settings were loaded.
 */
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using System.Collections.Generic;
using System.Linq;


namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications
{
    public class StatusNotificationsViewModel : NotificationModel
    {
        private RoleAssignmentStatusNotificationsViewModel role;
        private ShiftStatusNotificationsViewModel shift;
        private SystemStatusNotificationsViewModel system;

        private IEnumerable<IStatusNotificationSetting> settingModels;


        public StatusNotificationsViewModel(WorkShiftSettingsShellViewModel parent)
        {
            this.system = new SystemStatusNotificationsViewModel(parent);
            this.shift = new ShiftStatusNotificationsViewModel(parent);
            this.role = new RoleAssignmentStatusNotificationsViewModel(parent);
            // The list is filled once here; replacing Role, Shift or System through their setters
            // does not change which instances it holds.
            this.settingModels = new List<IStatusNotificationSetting> {system, shift, role};
        }

        public bool IsDirty => settingModels.Any(sm => sm.IsDirty);

        public RoleAssignmentStatusNotificationsViewModel Role
        {
            get => role;
            set
            {
                role = value;
                OnPropertyChanged(() => Role);
            }
        }

        public ShiftStatusNotificationsViewModel Shift
        {
            get => shift;
            set
            {
                shift = value;
                OnPropertyChanged(() => Shift);
            }
        }

        public SystemStatusNotificationsViewModel System
        {
            get => system;
            set
            {
                system = value;
                OnPropertyChanged(() => System);
            }
        }


        public void Reset()
        {
            foreach (var sm in this.settingModels)
            {
                sm.Reset();
            }
        }

        public bool HandleSettingsNotification(SettingsNotification not, int assignmentAreaId)
        {
            // Dirty is read before the models apply the notification, because applying it resets
            // and backs up the values. Any stops at the first model that accepts the notification,
            // so later models are not asked.
            var dirty = IsDirty;
            var overwritten = settingModels.Any(sm => sm.HandleSettingsNotification(not, assignmentAreaId));
            
            // The dialog appears only when the user had unsaved edits; a clean form silently takes
            // the new value.
            if (overwritten && dirty)
            {
                Reset();
                SettingsOverwrittenDialog();
            }
            
            return overwritten;
        }

        public void SettingsOverwrittenDialog()
        {
            CommonDialogHelpers.ShowInformationDialog(
                "System detected Status Notification setting changes.".ToString,
                "The new Status Notification settings have been loaded".ToString,
                ModalDialogIconType.Information);
        }

        public void LoadAssignmentRoles(IEnumerable<AssignmentRoleModel> roleModels)
        {
            bool overwritten = false;
            foreach (var setModel in this.settingModels)
            {
                // Every model gets the new roles; overwritten records whether any of them reported
                // an overwrite.
                overwritten = setModel.LoadAssignmentRoles(roleModels) || overwritten;
            }

            // There is no prior dirty check here. ShiftStatusNotificationsViewModel reports an
            // overwrite only when its receiver selection was already dirty.
            if (overwritten)
            {
                Reset();
                SettingsOverwrittenDialog();
            }
        }
    }
}
