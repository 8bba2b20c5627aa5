/*
 * Code-behind for the finish page. It shows a message box when the view model asks for one and
 * opens Explorer on the log file when that is clicked.
 */
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class FinishView : UserControl
    {
        public FinishView()
        {
            InitializeComponent();
        }

        public FinishViewModel ViewModel
        {
            get { return DataContext as FinishViewModel; }
            set { DataContext = value;
                // Each assignment subscribes this view to the new model's requests; a null value
                // throws here.
                value.MessageBoxDisplayRequested += FinishView_MessageBoxDisplayRequested;
            }
        }

        private void FinishView_MessageBoxDisplayRequested(object sender, MessageBoxDisplayEventArgs e)
        {
            MessageBox.Show(e.Title);
        }

        private void FileClick(object sender, MouseButtonEventArgs e)
        {
            // Starts Explorer with /Select so the log file is highlighted in its folder. The
            // quotes keep a path with spaces in one argument.
            Process.Start(new ProcessStartInfo("explorer.exe", "/Select,\"" +
                                                               ViewModel.LogFile + "\""));
        }
    }
}
