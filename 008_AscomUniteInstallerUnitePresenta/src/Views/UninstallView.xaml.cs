/*
 * A dialog offers to remove one installed product described by an Info record, and if confirmed
 * runs its removal silently through msiexec with elevation. The bootstrapper either shows it
 * modally and reads DialogResult, or calls DoUninstall directly when no UI is shown.
 */
using System.Diagnostics;
using System.Windows;
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using Info = Ascom.Unite.Installer.Unite.Presentation.Client.Info;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    /// <summary>
    /// Interaction logic for UninstallView.xaml
    /// </summary>
    public partial class UninstallView : Window
    {
        #region Private fields

        private Info _info;
        #endregion

        #region Public fields

        public UninstallView(Info info)
        {
            this.InitializeComponent();
            _info = info;
            this.ViewModel = new UninstallViewModel(info);
        }

        #endregion

        #region Private methods

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Both buttons are disabled because the uninstall below blocks until msiexec exits.
            this.OkButton.IsEnabled = false;
            this.CancelButton.IsEnabled = false;
            ViewModel.InfoText = "Uninstalling " + ViewModel.InfoVersion + " Please wait...";
            DoUninstall();
            // Setting DialogResult closes the dialog, so ShowDialog returns true and the caller
            // moves on to the next product.
            DialogResult = true;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public UninstallViewModel ViewModel
        {
            get { return this.DataContext as UninstallViewModel; }
            set { this.DataContext = value; }
        }

        #endregion

        /// <summary>
        /// Uninstall other installations.
        /// </summary>
        public void DoUninstall()
        {
            // Everything from the first slash onward is kept, so "MsiExec.exe /X{id}" becomes
            // "/X{id} /quiet".
            var position = _info.Uninstall.IndexOf("/", System.StringComparison.Ordinal);
            var unInstallPath = _info.Uninstall.Substring(position, _info.Uninstall.Length - position) + " /quiet";
            var process = new Process { StartInfo = { FileName = "msiexec.exe", Arguments = unInstallPath, Verb = "runas" } };
            process.Start();
            process.WaitForExit();
        }
    }
}
