/*
 * Read-only row for the discipline list, showing the role, organization and tooltip at each of the
 * three levels. Each property is computed on every read. It finds the discipline entry for the
 * level, then resolves the role and its organization through the shared helper's caches. The
 * helper's update events are turned into property-change notifications, so rows refresh when roles
 * or organizations reload.
 */
using Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    public class ListDisciplineViewModel : NotificationModel
    {
        readonly MessagingGroupDisciplineModel facadeModel;
        private ResponseTeamHelper helper;

        public ListDisciplineViewModel(MessagingGroupDisciplineModel facadeModel, ResponseTeamHelper disciplineOrganizationRoleHelper)
        {
            this.facadeModel = facadeModel;
            helper = disciplineOrganizationRoleHelper;
            // Organization reloads refresh the organization columns and role reloads refresh the
            // name columns.
            disciplineOrganizationRoleHelper.OrganizationsUpdated += DisciplineOrganizationRoleHelper_OrganizationsLoaded;
            disciplineOrganizationRoleHelper.AssignmentRolesUpdated += DisciplineOrganizationRoleHelper_AssignmentRolesUpdated;
        }


        /// <summary>
        /// Tooltips contain both the role and the organization, so both handlers raise them.
        /// </summary>
        private void DisciplineOrganizationRoleHelper_AssignmentRolesUpdated(object sender, System.EventArgs e)
        {
            OnPropertyChanged(() => PrimaryRoleName);
            OnPropertyChanged(() => Backup1RoleName);
            OnPropertyChanged(() => Backup2RoleName);

            OnPropertyChanged(() => PrimaryRoleToolTip);
            OnPropertyChanged(() => Backup1RoleToolTip);
            OnPropertyChanged(() => Backup2RoleToolTip);
        }

        private void DisciplineOrganizationRoleHelper_OrganizationsLoaded(object sender, System.EventArgs e)
        {
            OnPropertyChanged(() => PrimaryRoleOrganization);
            OnPropertyChanged(() => Backup1RoleOrganization);
            OnPropertyChanged(() => Backup2RoleOrganization);

            OnPropertyChanged(() => PrimaryRoleToolTip);
            OnPropertyChanged(() => Backup1RoleToolTip);
            OnPropertyChanged(() => Backup2RoleToolTip);
        }

        public MessagingGroupDisciplineModel FacadeModel => facadeModel;

        public string Name => facadeModel.Name;

        /// <summary>
        /// Levels are compared with the Level stored on each discipline role entry.
        /// </summary>
        public string PrimaryRoleName => GetAssignedRoleName(RPRMessagingGroupDisciplineAssignmentRoleLevel.Primary);
        public string PrimaryRoleOrganization => GetAssignedOrgName(RPRMessagingGroupDisciplineAssignmentRoleLevel.Primary);
        public string PrimaryRoleToolTip => GetToolTip(RPRMessagingGroupDisciplineAssignmentRoleLevel.Primary);

        /// <summary>
        /// A level counts as present only if it has an entry and its role resolves through the
        /// helper.
        /// </summary>
        public bool HasBackup1 => GetAssignmentRole(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup1) != null;
        public string Backup1RoleName => GetAssignedRoleName(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup1);
        public string Backup1RoleOrganization => GetAssignedOrgName(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup1);
        public string Backup1RoleToolTip => GetToolTip(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup1);
        public bool HasBackup2 => GetAssignmentRole(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup2) != null;
        public string Backup2RoleName => GetAssignedRoleName(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup2);
        public string Backup2RoleOrganization => GetAssignedOrgName(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup2);
        public string Backup2RoleToolTip => GetToolTip(RPRMessagingGroupDisciplineAssignmentRoleLevel.Backup2);


        /// <summary>
        /// Returns "None" when the level has no role. Otherwise it returns two lines: the full,
        /// unshortened organization path and then the role name. For example: "Organization:
        /// Hospital &gt; Ward" on one line and "Role: Nurse" on the next.
        /// </summary>
        private string GetToolTip(int level)
        {
            if (GetAssignmentRole(level) == null)
                return "None";
            return $"Organization: {GetAssignedOrgName(level,false)}{System.Environment.NewLine}Role: {GetAssignedRoleName(level)}";
        }

        private string GetAssignedRoleName(int level)

        {
            return GetAssignmentRole(level)?.Name ?? string.Empty;
        }

        /// <summary>
        /// The list columns use the shortened path by default. The result is empty when the level
        /// has no role or the role has no assignment area.
        /// </summary>
        private string GetAssignedOrgName(int level,bool isShortened=true) 
        {
            var assignmentAreaId = GetAssignmentRole(level)?.AssignmentAreaId;
            if(assignmentAreaId==null)
                return string.Empty;
            return helper.GetOrganizationNameFromAssignmentAreaId(assignmentAreaId.Value,isShortened);
        }
        private AssignmentRoleModel GetAssignmentRole(int level)
        {
            // Takes the first entry at this level but resolves the role by id through the helper.
            // The shown name therefore follows the helper's refreshed cache rather than the
            // entry's own copy.
            var assRoleId = FacadeModel.MessagingGroupDisciplineRoles.FirstOrDefault(mda => mda.Level == level)?.AssignmentRole.Id;
            if (assRoleId==null)
                return null;
            return helper.GetRole(assRoleId.Value);
        }
    }
}
