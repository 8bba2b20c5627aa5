/*
 * Code-behind for a WPF user control where location custom kinds are added and edited through a
 * view model that MEF injects via the imported ViewModel property. The handlers mainly move
 * keyboard focus around the view model's commands. Pressing Return in a text box runs the update
 * command while IsEditing is true, and the add command otherwise. Double-clicking the grid sets
 * IsEditing. CreationPolicy.Shared makes MEF hand out one instance of this control per container.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.Core.Helpers;
using Ascom.Unite.Infrastructure.Attributes;
using Ascom.Unite.Presentation.Common.WPF;
using Ascom.Unite.Presentation.Common.WPF.Authorization;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Prism.Regions;
using System.Windows.Controls;


namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExport("LocationCustomKinds")]
    public partial class LocationCustomKinds : UserControl
    {
        public LocationCustomKinds()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Get the viewmodel
        /// </summary>
        [Import()]
        public LocationCustomKindsViewModel ViewModel
        {
            // The view model lives only in DataContext, so XAML bindings and this property share
            // one object; the getter yields null if DataContext holds another type.
            get { return (DataContext as LocationCustomKindsViewModel); }
            set { this.DataContext = value; }
        }

        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return is handled; all other keys fall through with no effect.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // IsEditing decides what Return means: commit the row being edited, or add a new
                // kind from the name box.
                if (ViewModel.IsEditing)
                {
                    if (ViewModel.UpdateLocationCustomKindCommand.CanExecute())
                    {
                        ViewModel.UpdateLocationCustomKindCommand.Execute();
                        // After an update, focus returns to the grid, which ends the edit in the
                        // user's view.
                        LocationCustomKindsDataGrid.Focus();
                    }
                }
                else
                {
                    if (ViewModel.AddLocationCustomKindCommand.CanExecute())
                    {
                        ViewModel.AddLocationCustomKindCommand.Execute();
                        // After an add, focus stays in the name box so another kind can be typed
                        // straight away.
                        textboxName.Focus();
                    }
                }
            }
        }

        private void ButtonAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The command is only checked here, not executed; this handler just moves focus to the
            // name box when adding is allowed.
            if (ViewModel.AddLocationCustomKindCommand.CanExecute())
            {
                textboxName.Focus();
            }
        }

        private void ButtonEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            textboxEditName.Focus();
        }

        private void ButtonUpdate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ViewModel.UpdateLocationCustomKindCommand.CanExecute())
            {
                LocationCustomKindsDataGrid.Focus();
            }
        }

        private void ButtonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            LocationCustomKindsDataGrid.Focus();
        }

        private void ButtonDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            LocationCustomKindsDataGrid.Focus();
        }

        private void LocationCustomKindsDataGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This only switches the view model into editing, which makes Return in TextBox_KeyUp
            // run the update command.
            ViewModel.IsEditing = true;
        }
    }
}
