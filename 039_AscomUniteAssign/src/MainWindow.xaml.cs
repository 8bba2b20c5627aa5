using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Ascom.Unite.Assign.Common;

namespace Ascom.Unite.Assign
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private bool closeConfirmed;

        public MainWindow()
        {
            // The shell control hands its areas to the shell view model here, so Login comes after.
            InitializeComponent();
            ServiceLocator.ShellViewModel.Login();
        }

        /// <summary>
        /// With pending changes the close waits for the user's answer and the close actions, then
        /// closes again when they agree. The answer may come within this Closing event (No runs no
        /// action), where Close throws, so the second close is queued to run after the event.
        /// </summary>
        private async void Window_Closing(object sender, CancelEventArgs e)
        {
            if (closeConfirmed || !ServiceLocator.ShellViewModel.ConfirmCloseRequired)
                return;

            e.Cancel = true;
            var confirmation = await ServiceLocator.ShellViewModel.ConfirmClose();
            if (confirmation)
            {
                closeConfirmed = true;
                Dispatcher.BeginInvoke(new Action(Close));
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ServiceLocator.ShellViewModel.CloseHelpWindow();
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            ServiceLocator.ShellViewModel.OnMainWindowStateChanged(WindowState);
        }

        /// <summary>
        /// A click that no control handled (the staff lists and the assignment grid catch theirs)
        /// clears the selected staff or device.
        /// </summary>
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ServiceLocator.ShellViewModel.InvokeShellClicked();
        }
    }
}
