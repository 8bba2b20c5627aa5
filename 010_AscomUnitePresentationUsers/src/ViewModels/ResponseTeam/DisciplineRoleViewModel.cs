/*
 * Shows one assignment role in a role list. The heading group is fixed from the role type when the
 * object is built, and the role name is read live from the shared helper's cache. It raises a
 * change for RoleName whenever the helper reports updated roles.
 */
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    public class DisciplineRoleViewModel : NotificationModel
    {
        private readonly ResponseTeamHelper helper;
        public DisciplineRoleViewModel(AssignmentRoleModel model,ResponseTeamHelper helper)
        {
            this.helper = helper;
            // Role names can change after construction, so the binding is told to re-read RoleName
            // each time the helper refreshes its role cache.
            helper.AssignmentRolesUpdated += (s, a) =>
            {
                OnPropertyChanged(()=>RoleName);
            };

            AssignmentRoleId = model.Id;
            // Any type not listed here, such as Location, leaves GroupName null.
            switch (model.AssignmentRoleType)
            {
                case AssignmentRoleTypeEnumModel.OnCall:
                    GroupName = "On Call Roles";
                    break;
                case AssignmentRoleTypeEnumModel.General:
                    GroupName = "General Roles";
                    break;
                case AssignmentRoleTypeEnumModel.Site:
                    GroupName = "Unit Roles";
                    break;
            }
        }

        public int AssignmentRoleId { get; }
        public string GroupName { get; }
        /// <summary>
        /// GetRole uses the dictionary indexer, so this throws if the role id has not yet been
        /// loaded into the helper's cache.
        /// </summary>
        public string RoleName => helper.GetRole(AssignmentRoleId)?.Name;

    }
}
