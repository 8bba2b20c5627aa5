using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part028.Tests
{
    // Work shift settings, Roles tab: a role row edited in place.
    public class RoleEditTests
    {
        static RoleEditTests()
        {
            WpfStandIns.Answer("PresentationFramework", new[] { "System.Windows.Data.CollectionViewSource" }, new[] { "System.Windows.Controls.Dock" });
        }

        [Fact]
        public void CancellingAnEditPutsBackTheRoleTypeAndTheChatFlag()
        {
            var viewModel = FormatterServices.GetUninitializedObject(typeof(WorkShiftSettingsShellViewModel));
            foreach (var list in new[] { "AssignmentRolesByUnit", "AssignmentRolesByLocation", "GeneralRoles", "OnCallRoles" })
                typeof(WorkShiftSettingsShellViewModel).GetField("<" + list + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(viewModel, new ObservableCollection<AssignmentRoleUiModel>());
            var porter = new AssignmentRoleUiModel((WorkShiftSettingsShellViewModel)viewModel, new AssignmentRoleModel { Id = 3, Name = "Porter", AssignmentRoleType = AssignmentRoleTypeEnumModel.Unit });

            porter.EditCommand.Execute();
            porter.AssignmentRoleType = AssignmentRoleTypeEnumModel.General;
            porter.AllowRoleChat = true;
            porter.CancelCommand.Execute();

            Assert.Equal(AssignmentRoleTypeEnumModel.Unit, porter.AssignmentRoleType);
            Assert.False(porter.AllowRoleChat);
        }
    }
}
