/*
 * Hosts the system status view model from the window resources and initializes it from the service
 * locator. It calls Unload when the window unloads so the model's event subscriptions are removed.
 * It also saves the model's log text to a file the user picks.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Presentation.Controls;
using Microsoft.Win32;

namespace Ascom.Unite.Assign.ApplicationParts.SystemStatus
{
    /// <summary>
    /// Interaction logic for SystemStatusWindow.xaml
    /// </summary>
    public partial class SystemStatusWindow : Window
    {
        public SystemStatusWindow()
        {
            InitializeComponent();
            Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);
            Unloaded += (s, e) => Model.Unload();
        }

        public SystemStatusViewModel Model
        {
            get { return (SystemStatusViewModel) Resources["ViewModel"]; }
        }

        private async void OnSaveLogfile(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "UniteAssign.log";
            if (saveFileDialog.ShowDialog(this) == true)
            {
                // The lock is checked after the dialog closes, so a lock that engaged while the
                // dialog was open still stops the write.
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }
                using (new WaitCursor())
                {
                    // The log is built and written inside the started task; the wait cursor stays
                    // until the await completes.
                    await Task.Factory.StartNew(() => File.WriteAllText(saveFileDialog.FileName, Model.GetLog()));
                }
            }
        }
    }
}
