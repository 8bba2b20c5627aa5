/*
 * Code-behind for a view with a multi-select list of broadcast messaging groups. It reports the
 * user's selection to the view model and re-evaluates whether the delete command can run. It also
 * listens to the view model so it can select every row when SelectAll becomes true.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization;
using Prism.Wpf;

namespace Ascom.Unite.Presentation.SystemSetup.Views.Synchronization
{
    /// <summary>
    /// Interaction logic for SynchronizeBroadcastMessagingGroups.xaml
    /// </summary>
    [ViewExport("SynchronizeBroadcastMessagingGroups")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SynchronizeBroadcastMessagingGroups : UserControl
    {
        /// <summary>
        /// Set while this code changes the selection itself, so that the selection events raised by
        /// those changes are ignored.
        /// </summary>
        bool codeSelecting = false;

        public SynchronizeBroadcastMessagingGroups()
        {
            InitializeComponent();
        }

        [Import]
        public SynchronizeBroadcastMessagingGroupsViewModel ViewModel
        {
            get => DataContext as SynchronizeBroadcastMessagingGroupsViewModel;
            set
            {
                // The old view model is unsubscribed before the DataContext is replaced. Without
                // this, repeated imports would leave handlers attached to stale instances.
                if (this.DataContext != null)
                    ViewModel.PropertyChanged -= ViewModelPropertyChanged;
                this.DataContext = value;
                if (this.DataContext != null)
                    ViewModel.PropertyChanged += ViewModelPropertyChanged;
            }
        }
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selection change pushes the current selected count and the selected items to
            // the view model, then refreshes the delete command's enabled state.
            if (!codeSelecting)
            {
                ViewModel.SelectedCount = ListSyncBroadcastMessagingGroups.SelectedItems.Count;
                ViewModel.SyncBroadcastMessagingGroupSelectionChanged(ListSyncBroadcastMessagingGroups.SelectedItems);
                ViewModel.DeleteInUCMCommand.RaiseCanExecuteChanged();
            }
        }
        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to SelectAll that leaves it true triggers selecting all rows, and
            // setting it to false leaves the selection as it is.
            if (e.PropertyName == nameof(ViewModel.SelectAll) && ViewModel.SelectAll)
            {
                codeSelecting = true;
                ListSyncBroadcastMessagingGroups.SelectedItems.Clear();
                foreach (var item in ListSyncBroadcastMessagingGroups.Items)
                    ListSyncBroadcastMessagingGroups.SelectedItems.Add(item);
                codeSelecting = false;
                // Selecting 5 items raises one event for the Clear and one for each Add, and all
                // of them are suppressed. This single call then reports the final count of 5.
                OnSelectionChanged(null, null);
            }
        }
    }
}
