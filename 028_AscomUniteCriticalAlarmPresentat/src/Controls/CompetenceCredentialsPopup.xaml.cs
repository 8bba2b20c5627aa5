/*
 * Code-behind for a popup user control that closes its hosting window on Escape or a button click,
 * and focuses its credentials grid once loaded.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Controls
{
    /// <summary>
    /// Interaction logic for CompetenceCredentialsPopup.xaml
    /// </summary>
    public partial class CompetenceCredentialsPopup : UserControl
    {
        public CompetenceCredentialsPopup()
        {
            InitializeComponent();
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Closes whichever open application window is currently active, rather than a
                // window reference held by this control.
                SystemCommands.CloseWindow(Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive));
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SystemCommands.CloseWindow(Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive));
        }

        /// <summary>
        /// Gives the grid keyboard focus as soon as it loads.
        /// </summary>
        private void TheGrid_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as CompetenceCredentialDataGrid).Focus();
        }
    }
}
