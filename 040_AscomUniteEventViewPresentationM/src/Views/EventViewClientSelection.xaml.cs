using Ascom.Unite.EventView.Presentation.Module.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.EventView.Presentation.Module.Views
{
    public partial class EventViewClientSelection : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewClientSelection"/> class.
        /// </summary>
        public EventViewClientSelection()
        {
            this.InitializeComponent();
        }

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
                    // The grid is wired in XAML to this handler. The cast requires its rows to be
                    // EventViewClientActivateModel items, or null when nothing is selected.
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
            if (e.Key != Key.Delete)
            {
                return;
            }

            // The handler is only meant for the data grid's KeyUp, so other senders are ignored.
            if (!(sender is DataGrid))
            {
                return;
            }

            if (this.DataContext is EventViewClientAdministrationViewModel model)
            {
                // Deletes through the shared view model command, so that keyboard and button
                // deletion behave the same way.
                model.DeleteCommand.Execute();
            }
        }
    }
}
