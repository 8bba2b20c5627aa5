/*
 * Code-behind for the server settings page. It lets the user pick the install location with a
 * folder dialog, and clicking the information text runs the model's details command.
 */
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class ServerSettingsView : System.Windows.Controls.UserControl
    {
        public ServerSettingsView()
        {
            InitializeComponent();
        }

        public ServerSettingsViewModel ViewModel
        {
            get { return DataContext as ServerSettingsViewModel; }
            set { DataContext = value; }
        }

        private void SetInstallLocation_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog opens at the current install location.
            var fbd = new FolderBrowserDialog { SelectedPath = (DataContext as ServerSettingsViewModel).InstallLocation };
            // On OK, a trailing backslash is added to the chosen path to match the default
            // location; for example, D:\Apps becomes D:\Apps\.
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                (DataContext as ServerSettingsViewModel).InstallLocation = fbd.SelectedPath + @"\";
            }
        }

        private void UIElement_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shows the connection details or the plain information in a message box.
            ViewModel.ShowDetailsCommand.Execute(null);
        }
    }
}
