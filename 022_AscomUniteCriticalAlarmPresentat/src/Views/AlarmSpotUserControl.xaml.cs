using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// An alarm spot user control
    /// </summary>
    public partial class AlarmSpotUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSpotUserControl"/> class.
        /// </summary>
        public AlarmSpotUserControl()
        {
            // This control has no code-behind logic, and all of its behavior is defined in XAML.
            this.InitializeComponent();
        }
    }
}
