using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.EventView.Presentation.Module.Views
{
    using Ascom.Unite.EventView.Presentation.Module.ViewModels;

    /// <summary>
    /// Delivers the client administration user control.
    /// </summary>
    public partial class EventViewClientsAdministration : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewClientsAdministration"/> class.
        /// </summary>
        public EventViewClientsAdministration()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Handles the selection changed event of the organization data grid.  
        /// </summary>
        /// <param name="sender">The sender of this event. It is expected to be a data grid instance.</param>
        /// <param name="e">Selection changed data details.</param>
        private void DataGridOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                if (this.DataContext is EventViewClientAdministrationViewModel viewModel)
                {
                    // A null SelectedItem, as when the selection is cleared, is passed on as null.
                    // Any other item type makes this cast throw.
                    viewModel.SelectionChanged((Ascom.Unite.EventView.Presentation.Models.EventViewClientActivateModel)dataGrid.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Handles the key up event of the organization data grid.
        /// It reacts on the delete key only.
        /// </summary>
        /// <param name="sender">The sender of the key up event which is expected to be a data grid.</param>
        /// <param name="e">Key event arguments.</param>
        private void DeleteKeyUp(object sender, KeyEventArgs e)
        {
            // Only the Delete key triggers deletion, and it acts on the view model's current
            // selection.
            if (e.Key != Key.Delete)
            {
                return;
            }

            if (!(sender is DataGrid))
            {
                return;
            }

            if (this.DataContext is EventViewClientAdministrationViewModel model)
            {
                // Runs the same command as the delete button, so that any checks in the command
                // also apply to keyboard deletion.
                model.DeleteCommand.Execute();
            }
        }

        /// <summary>
        /// Loading starts only when the control is shown. This assumes the DataContext is already
        /// the administration view model, since the cast result is dereferenced without a check.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Ascom.Unite.EventView.Presentation.Module.ViewModels.EventViewClientAdministrationViewModel).Load();
        }

        #endregion
    }
}
