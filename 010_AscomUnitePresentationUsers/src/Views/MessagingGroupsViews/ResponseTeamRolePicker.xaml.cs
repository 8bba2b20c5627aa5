/*
 * Code-behind for the response team role picker, which only loads its markup and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Users.Views.MessagingGroupsViews
{
    /// <summary>
    /// Interaction logic for ResponseTeamRolePicker.xaml
    /// </summary>
    public partial class ResponseTeamRolePicker : UserControl
    {
        public ResponseTeamRolePicker()
        {
            InitializeComponent();
        }
    }
}
