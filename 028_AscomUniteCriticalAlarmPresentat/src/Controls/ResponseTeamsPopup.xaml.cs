/*
 * Code-behind for the response-teams popup, which closes its hosting window on Escape or a button
 * click and focuses its team grid once loaded.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Controls
{
    /// <summary>
    /// Interaction logic for ResponseTeamsPopup.xaml
    /// </summary>
    public partial class ResponseTeamsPopup : UserControl
    {
        public ResponseTeamsPopup()
        {
            InitializeComponent();
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Closes whichever open application window is active at the time, not a window
                // held by this control.
                SystemCommands.CloseWindow(Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive));
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SystemCommands.CloseWindow(Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive));
        }

        /// <summary>
        /// Gives the team grid keyboard focus as soon as it loads.
        /// </summary>
        private void TheGrid_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as ResponseTeamDataGrid).Focus();
        }
    }
}
