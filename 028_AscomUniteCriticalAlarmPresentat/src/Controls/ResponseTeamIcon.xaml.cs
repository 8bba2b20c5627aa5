using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Controls
{
    /// <summary>
    /// Icon of a role's response teams, showing how many teams respond.
    /// </summary>
    public partial class ResponseTeamIcon : UserControl
    {
        public ResponseTeamIcon()
        {
            InitializeComponent();
        }
    }
}
