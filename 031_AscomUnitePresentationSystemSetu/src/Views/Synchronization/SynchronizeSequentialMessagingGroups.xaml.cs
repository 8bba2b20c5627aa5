/*
 * Shared view for synchronizing sequential messaging groups, which mirrors the data grid's
 * multi-selection into SynchronizeSequentialMessagingGroupsViewModel. Each user selection change
 * copies the selected rows into the view model as SyncSequentialMessagingGroupUiModel items, sets
 * the count and re-evaluates DeleteInUCMCommand. When the view model sets SelectAll to true, the
 * view selects every row in the grid's items source and then reports once.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization;

namespace Ascom.Unite.Presentation.SystemSetup.Views.Synchronization
{
    [ViewExport("SynchronizeSequentialMessagingGroups")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "Copied from open source project.")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SynchronizeSequentialMessagingGroups : UserControl
    {
        /// <summary>
        /// This flag is true while the grid selection is filled in code, so
        /// DataGridSelectionChanged skips each intermediate event.
        /// </summary>
        bool codeSelecting = false;

        [Import]
        public SynchronizeSequentialMessagingGroupsViewModel ViewModel
        {
            get => DataContext as SynchronizeSequentialMessagingGroupsViewModel;
            set
            {
                if (DataContext != null)
                {
                    ViewModel.PropertyChanged -= ViewModelPropertyChanged;
                }

                DataContext = value;

                if (DataContext != null)
                {
                    ViewModel.PropertyChanged += ViewModelPropertyChanged;
                }
            }
        }

        public SynchronizeSequentialMessagingGroups()
        {
            InitializeComponent();
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.SelectAll) && ViewModel.SelectAll)
            {
                codeSelecting = true;
                MessagingGroupDataGrid.SelectedItems.Clear();
                // The loop adds every element of the bound ItemsSource collection, one selection
                // event at a time.
                foreach (var selectedItem in MessagingGroupDataGrid.ItemsSource)
                {
                    MessagingGroupDataGrid.SelectedItems.Add(selectedItem);
                }

                codeSelecting = false;

                // The grid is passed as the sender because DataGridSelectionChanged returns early
                // unless the sender is a DataGrid. The null event arguments are never read.
                DataGridSelectionChanged(MessagingGroupDataGrid, null);
            }
        }

        private void DataGridSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var viewModel = this.DataContext as SynchronizeSequentialMessagingGroupsViewModel;
            if (!(sender is DataGrid dataGrid) || viewModel == null || codeSelecting)
            {
                return;
            }

            // The Cast expects every selected row to be a SyncSequentialMessagingGroupUiModel.
            // ToList takes a snapshot, so later selection changes do not alter the list held by
            // the view model.
            viewModel.SelectedSyncSequentialMessagingGroups = dataGrid.SelectedItems.Cast<Models.SyncSequentialMessagingGroupUiModel>().ToList();

            ViewModel.SelectedCount = MessagingGroupDataGrid.SelectedItems.Count;
            viewModel.DeleteInUCMCommand.RaiseCanExecuteChanged();
        }
    }
}
