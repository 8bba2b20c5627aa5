/*
 * Code-behind for the messaging group configuration view, with a new instance for each import. It
 * records the last selected member row and the grid's item count whenever a row is selected. When
 * the aggregated focus event arrives after the members grid has shrunk and lost its selection, it
 * selects a nearby row and moves keyboard focus from it. The Space key adds or removes the
 * selected member or broadcast category through view model commands, and changes to the group or
 * role filters rerun the search.
 */
using System;
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.Users.Events;
using Prism.Events;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Users.Views.MessagingGroupsViews
{
    [ViewExport("MessagingGroupConfiguration")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MessagingGroupConfiguration
    {
         /// <summary>
         /// -1 means no member row has been selected yet. This field and lastItemsCount change only
         /// while a row is selected, so they survive the deselection caused by removing a row.
         /// </summary>
         private int lastSelectedIndex = -1;
        private int lastItemsCount;

        [ImportingConstructor]
        public MessagingGroupConfiguration(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            // The subscription is made once per instance, and the handler ignores the int payload.
            eventAggregator.GetEvent<MessagingGroupMembersDataGridNeedsFocusEvent>().Subscribe(
                MessagingGroupMemberOrCandidateDataGridNeedFocus);
        }

        [Import]
        public ViewModels.MessagingGroupViewModel ViewModel
        {
            get => DataContext as ViewModels.MessagingGroupViewModel;
            set => DataContext = value;
        }

        public void MessagingGroupMemberOrCandidateDataGridNeedFocus(int obj)
        {
            // All four must hold: members search mode, a recorded selection, no current selection,
            // and fewer rows than when it was recorded.
            if (ViewModel.SearchMode == ViewModels.MessagingGroupViewModel.SearchModeEnum.Members && lastSelectedIndex != -1 && ListMessagingGroupMembers.SelectedIndex == -1 && ListMessagingGroupMembers.Items.Count < lastItemsCount)
            {
                // Example: row 4 of 5 was selected and one row is removed, so 4 rows remain and
                // index 4 is out of range, so the last row (3) is selected; had row 1 been
                // selected, row 1 is selected again.
                if (lastSelectedIndex < ListMessagingGroupMembers.Items.Count)
                { ListMessagingGroupMembers.SelectedIndex = lastSelectedIndex; }
                else
                { ListMessagingGroupMembers.SelectedIndex = ListMessagingGroupMembers.Items.Count - 1; }

                // ContainerFromIndex returns null for a row that has no generated container, hence
                // the null-conditional call below.
                var row = ListMessagingGroupMembers
                    .ItemContainerGenerator
                    .ContainerFromIndex(ListMessagingGroupMembers.SelectedIndex) as DataGridRow;
                // Moving focus in the Next direction from the row lets keyboard use continue in
                // the grid after the removal.
                row?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void ListMessagingGroupMembersOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Only items that are both selectable and enabled in the GUI are toggled, and
                // other keys are left untouched because the event is not marked handled.
                if (sender is DataGrid dg && dg.SelectedItem is Facades.Models.MessagingGroupMemberOrCandidateModel selectedItem && selectedItem.IsSelectable && selectedItem.IsEnabledInGui)
                {
                    ViewModel.AddOrRemoveMemberCommand.Execute(selectedItem);
                }
            }
        }

        private void ListBroadcastCategoriesKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Unlike member rows, broadcast categories are checked only for being enabled in
                // the GUI.
                if (sender is DataGrid dg && dg.SelectedItem is Facades.Models.MessagingGroupBroadcastMemberOrCandidateModel selectedItem && selectedItem.IsEnabledInGui)
                {
                    ViewModel.AddOrRemoveBroadcastCategoryCommand.Execute(selectedItem);
                }
            }
        }

        private void ListMessagingGroupMembersOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is recorded only when a row is selected. A deselection (-1) therefore
            // leaves the last values for the focus handler.
            if (ListMessagingGroupMembers.SelectedIndex > -1)
            {
                lastSelectedIndex = ListMessagingGroupMembers.SelectedIndex;
                lastItemsCount = ListMessagingGroupMembers.Items.Count;
            }
        }

        private void FilterGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.ReSearchCommand.Execute();
        }

        private void FilterRoles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.ReSearchCommand.Execute();
        }
    }
}
