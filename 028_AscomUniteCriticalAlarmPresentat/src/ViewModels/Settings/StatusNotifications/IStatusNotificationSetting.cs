/*
 * Contract for a status-notification setting that loads assignment roles, handles settings
 * notifications for an assignment area, reports unsaved changes through IsDirty, and can be reset.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using System.Collections.Generic;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications
{
    public interface IStatusNotificationSetting
    {
        bool HandleSettingsNotification(SettingsNotification not, int assignmentAreaId);
        void Reset();

        bool IsDirty { get; }
        bool LoadAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoleModels);
    }
}
