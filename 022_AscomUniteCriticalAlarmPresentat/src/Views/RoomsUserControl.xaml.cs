using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.CriticalAlarm.Presentation.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// Interaction logic for RoomsUserControl.xaml.
    /// </summary>
    public partial class RoomsUserControl
    {
        public RoomsUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Deselects any multi assign spots if user clicks on an empty area.
        /// </summary>
        /// <param name="sender">Event sender element.</param>
        /// <param name="e">Event data.</param>
        private void DeselectMultiAssignSpots(object sender, MouseButtonEventArgs e)
        {
            // Clicks already handled by a room or bed element must not clear the multi-assignment
            // selection.
            if (e.Handled)
            {
                return;
            }

            var model = DataContext as UnitGuiModel;
            if (model != null)
            {
                model.ClearAllMultiAssignments();
            }
        }
    }
}
