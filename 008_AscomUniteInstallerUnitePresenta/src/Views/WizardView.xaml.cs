/*
 * Code-behind for the wizard shell. It handles focus: it moves focus onto a clicked Next button
 * and clears focus when the main grid is clicked.
 */
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class WizardView : UserControl
    {
        public WizardView()
        {
            InitializeComponent();
        }

        public WizardViewModel ViewModel
        {
            get { return DataContext as WizardViewModel; }
            set { DataContext = value; }
        }

        private void NextButton_OnClick(object sender, RoutedEventArgs e)
        {
            (sender as Button)?.Focus();
        }

        /// <summary>
        /// Clears logical focus in the grid's focus scope and also keyboard focus, so no input
        /// control stays focused.
        /// </summary>
        private void MainGrid_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(sender as UIElement), null);
            Keyboard.ClearFocus();
        }
    }
}
