using System.Windows.Controls;

namespace Ascom.Unite.EventView.Presentation.Module.Views
{
    using Ascom.Unite.EventView.Presentation.Module.ViewModels;
    using System.Windows.Input;

    /// <summary>
    /// Delivers the client location monitoring user control sitting next to the client administration tab control.
    /// </summary>
    public partial class EventViewClientsLocationMonitoring : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewClientsLocationMonitoring"/> class.
        /// </summary>
        public EventViewClientsLocationMonitoring()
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
                    // This control shares the administration view model, so selecting a row here
                    // changes the same selection that the other client views use.
                    viewModel.SelectionChanged((Ascom.Unite.EventView.Presentation.Models.EventViewClientActivateModel)dataGrid.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Handles the key up event of the organization data grid.
        /// It reacts on the delete key only.
        /// </summary>
        /// <param name="sender">The sender of the key up event which is expected to be a datagrid.</param>
        /// <param name="e">Key event arguments.</param>
        private void DeleteKeyUp(object sender, KeyEventArgs e)
        {
            // Keys other than Delete are ignored.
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
                // Delete here removes the client that is selected in the shared view model.
                model.DeleteCommand.Execute();
            }
        }
        #endregion
    }
}
