/*
 * Shared view for synchronizing multicast messaging groups, which keeps the list's multi-selection
 * in step with SynchronizeMulticastMessagingGroupsViewModel. A user selection change sends the
 * count and the selected items to the view model, resets the user picker and re-evaluates
 * DeleteInUCMCommand. When the view model sets AutoSelect to true, the view selects the first
 * group with incomplete or bad categories, or every group if none has them, and then reports that
 * selection once. Clicking add member, or picking a bad or incomplete category, shows the user
 * picker preset with the view model's selected user and category filter.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization;

namespace Ascom.Unite.Presentation.SystemSetup.Views.Synchronization
{
    [ViewExport("SynchronizeMulticastMessagingGroups")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "Copied from open source project.")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SynchronizeMulticastMessagingGroups : UserControl
    {
        /// <summary>
        /// This flag is set while the view changes the list selection itself, so OnSelectionChanged
        /// ignores each event from that change and one report is sent at the end.
        /// </summary>
        private bool codeSelecting = false;

        [Import]
        public SynchronizeMulticastMessagingGroupsViewModel ViewModel
        {
            get => DataContext as SynchronizeMulticastMessagingGroupsViewModel;
            // The PropertyChanged handler moves from the old view model to the new one, so a
            // replaced view model no longer drives this view's selection.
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

        public SynchronizeMulticastMessagingGroups()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!codeSelecting)
            {
                // Any user selection resets the picker's status and re-enables the add button,
                // which AddMemberButton_OnClick disables.
                MySelectUserUserControl.ControlStatus = Controls.ControlStatusEnum.Unknown;
                ViewModel.IsAddMemberButtonEnabled = true;
                ViewModel.SelectedCount = ListSyncMulticastMessagingGroups.SelectedItems.Count;
                ViewModel.SyncMulticastMessagingGroupSelectionChanged(ListSyncMulticastMessagingGroups.SelectedItems);
                ViewModel.DeleteInUCMCommand.RaiseCanExecuteChanged();
            }
        }

        private void AddMemberButton_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.IsAddMemberButtonEnabled = false;
            MySelectUserUserControl.SelectedUser = ViewModel.SelectedUser;
            MySelectUserUserControl.CategoryFilterId = ViewModel.SelectedBadOrIncompleteCategoryModuleId;
            MySelectUserUserControl.ControlStatus = Controls.ControlStatusEnum.Show;
        }

        private void IncomleteOrBadCategoriesOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler reacts only when an item is added, so clearing the category selection
            // leaves the picker unchanged.
            if (e.AddedItems.Count > 0)
            {
                ViewModel.IsAddMemberButtonEnabled = false;
                MySelectUserUserControl.SelectedUser = ViewModel.SelectedUser;
                MySelectUserUserControl.CategoryFilterId = ViewModel.SelectedBadOrIncompleteCategoryModuleId;
                MySelectUserUserControl.ControlStatus = Controls.ControlStatusEnum.Show;
            }
        }

        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.AutoSelect) && ViewModel.AutoSelect)
            {
                // AutoSelect is cleared before selecting so that each request is handled once. A
                // false value does not pass the check above.
                ViewModel.AutoSelect = false;
                codeSelecting = true;
                ListSyncMulticastMessagingGroups.SelectedItems.Clear();

                var itemToSelect = ViewModel.SyncMulticastMessagingGroups.FirstOrDefault(item => item.HasIncompleteOrBadCategories);

                if (itemToSelect != null)
                {
                    ListSyncMulticastMessagingGroups.SelectedItem = itemToSelect;
                    ListSyncMulticastMessagingGroups.ScrollIntoView(ListSyncMulticastMessagingGroups.SelectedItem, ListSyncMulticastMessagingGroups.CurrentColumn);
                }
                else
                {
                    foreach (var selectedItem in ListSyncMulticastMessagingGroups.Items)
                    {
                        ListSyncMulticastMessagingGroups.SelectedItems.Add(selectedItem);
                    }
                }

                codeSelecting = false;

                // Null arguments are acceptable because OnSelectionChanged reads only the list,
                // and the view model gets one update for the whole selection.
                OnSelectionChanged(null, null);
            }
        }
    }
}
