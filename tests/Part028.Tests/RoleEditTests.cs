/*
 * Creates the shell view model without its constructor, gives it only the role lists the rows
 * need, and drives AssignmentRoleUiModel rows directly. One test checks that Cancel restores the
 * role type and chat flag changed after Edit. The other invokes the private
 * DecorateRolesWithCompetenceCredentials on a list ending in an AssignmentRoleCreatorUiModel and
 * checks that the earlier role still gets its credential.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Xunit;

namespace Part028.Tests
{
    // Work shift settings, Roles tab: a role row edited in place.
    public class RoleEditTests
    {
        [Fact]
        public void CancellingAnEditPutsBackTheRoleTypeAndTheChatFlag()
        {
            // The constructor is skipped, so the four role lists are set to empty collections
            // rather than left null.
            var viewModel = FormatterServices.GetUninitializedObject(typeof(WorkShiftSettingsShellViewModel));
            foreach (var list in new[] { "AssignmentRolesByUnit", "AssignmentRolesByLocation", "GeneralRoles", "OnCallRoles" })
                typeof(WorkShiftSettingsShellViewModel).GetField("<" + list + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(viewModel, new ObservableCollection<AssignmentRoleUiModel>());
            var porter = new AssignmentRoleUiModel((WorkShiftSettingsShellViewModel)viewModel, new AssignmentRoleModel { Id = 3, Name = "Porter", AssignmentRoleType = AssignmentRoleTypeEnumModel.Unit });

            // Edit comes first, while the row is still Unit with AllowRoleChat false; Cancel is
            // expected to return to exactly these values.
            porter.EditCommand.Execute();
            porter.AssignmentRoleType = AssignmentRoleTypeEnumModel.General;
            porter.AllowRoleChat = true;
            porter.CancelCommand.Execute();

            Assert.Equal(AssignmentRoleTypeEnumModel.Unit, porter.AssignmentRoleType);
            Assert.False(porter.AllowRoleChat);
        }

        [Fact]
        public void CompetenceCredentialsReachTheRolesOfAListThatEndsWithItsNewRoleRow()
        {
            var viewModel = (WorkShiftSettingsShellViewModel)FormatterServices.GetUninitializedObject(typeof(WorkShiftSettingsShellViewModel));
            var nurse = new AssignmentRoleUiModel(viewModel, new AssignmentRoleModel { Id = 3, Name = "Nurse", UserRole_Id = 5, AssignmentRoleType = AssignmentRoleTypeEnumModel.Location });
            // A role list as the load builds it: its roles, then the row a new role is added through.
            var roles = new ObservableCollection<AssignmentRoleUiModel> { nurse, new AssignmentRoleCreatorUiModel(viewModel) };
            // The credential names user role 5, matching the nurse's UserRole_Id. The id list
            // passed below also holds 5.
            var credentials = new[] { new CompetenceCredentialContract { Name = "Basic life support", UserRoles = new[] { new IdNameContract { Id = 5 } } } };

            typeof(WorkShiftSettingsShellViewModel).GetMethod("DecorateRolesWithCompetenceCredentials", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(viewModel, new object[] { roles, credentials, new List<int> { 5 } });

            Assert.Equal(new[] { "Basic life support" }, nurse.CompetenceCredentials.Select(item => item.Name));
        }
    }
}
