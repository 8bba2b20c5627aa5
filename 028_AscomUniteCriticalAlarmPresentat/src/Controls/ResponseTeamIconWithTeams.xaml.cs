/*
 * Code-behind for a response-team icon that, when clicked, opens a dialog listing the response
 * teams of its bound assignment role.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.Presentation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Controls
{
    /// <summary>
    /// Interaction logic for ResponseTeamIconWithTeams.xaml
    /// </summary>
    public partial class ResponseTeamIconWithTeams : UserControl
    {
        public ResponseTeamIconWithTeams()
        {
            InitializeComponent();
        }

        private void ResponseTeamIcon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks do nothing unless the DataContext is an AssignmentRoleUiModel.
            if (DataContext is AssignmentRoleUiModel model)
            {
                // The dialog opens only for more than 20 teams, so a role with 20 or fewer teams
                // shows nothing on click.
                if (model.ResponseTeams.Count > 20)
                {
                    var popup = new ResponseTeamsPopup { DataContext = model };
                    // The popup reuses the role model as its DataContext, and the title is built
                    // from the role's Name.
                    CommonDialogHelpers.ShowDialog(popup, "Response teams for " + model.Name, ResizeMode.NoResize, SizeToContent.WidthAndHeight, null, null, null, null, null, null, null, null, false, true);
                }
            }
        }
    }
}
