/*
 * Code-behind for the shared messaging group search view, whose DataContext is the injected view
 * model. Each selection change replaces the view model's SelectedItems, and a double-click runs
 * the edit command. The delete button lists the selected groups, but if any selected group has
 * parents it shows an information dialog and deletes nothing. Otherwise it asks for confirmation
 * and then deletes either the whole list or the single selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Users.ViewModels;

namespace Ascom.Unite.Presentation.Users.Views.MessagingGroupsViews
{
    [ViewExport("SearchMessagingGroups")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SearchMessagingGroups : IPartImportsSatisfiedNotification
    {
        public SearchMessagingGroups()
        {
            InitializeComponent();
            // Passing true for handledEventsToo makes the handler run even when the list has
            // already marked the mouse-down as handled while processing selection.
            listMessagingGroups.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ListMessagingGroupsMouseLeftButtonDown), true);
        }

        [Import]
        public SearchMessagingGroupsViewModel ViewModel
        {
            get => DataContext as SearchMessagingGroupsViewModel;
            set => DataContext = value;
        }

        public void OnImportsSatisfied()
        { }

        private void DeleteButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Captured at click time and reused inside the confirmation callback.
            var isMultiDelete = listMessagingGroups.SelectedItems.Count > 1;

            var messageBuilder = new System.Text.StringBuilder();
            var warningBuilder = new System.Text.StringBuilder();
            // The message is the localized statement, a line break, then each group as 'CallId
            // Name' separated by commas. Example: groups 12 A and 15 B give "'12 A', '15 B'."
            // after the statement. With nothing selected only the statement and period remain, and
            // the no-warning path follows.
            messageBuilder.AppendLine(Users.Resources.LocalizationResource.MessagingGroups_Confirmation_DeleteMessagingGroups_StatementStart);
            var count = 0;
            var warningCount = 0;
            listMessagingGroups.SelectedItems
                .Cast<Facades.Models.MessagingGroupModel>()
                .ToList()
                .ForEach(messagingGroup =>
                {
                    // The post-increment makes the test false only for the first group, so no
                    // comma precedes it.
                    if (count++ > 0)
                    {
                        messageBuilder.Append(", ");
                    }

                    messageBuilder.Append("'").Append(messagingGroup.CallId).Append(" ").Append(messagingGroup.Name).Append("'");
                    if (messagingGroup.MessagingGroupParents.Count > 0)
                    {
                        warningCount++;
                        // Each warning entry begins with ", ", and the leading separator is
                        // stripped later with Remove(0, 2).
                        warningBuilder.Append(", '").Append(messagingGroup.CallId).Append(" ").Append(messagingGroup.Name).Append("'");
                    }
                });
            messageBuilder.Append(".");
            // With exactly one group that has parents, a multi-delete names it, while a single
            // delete uses a generic text because the one selected group is that group.
            if (warningCount == 1)
            {
                if (isMultiDelete)
                {
                    // Example: ", '12 A'" becomes "'12 A'". A line break and then the header are
                    // inserted at the front, giving the header, a new line, and the list.
                    warningBuilder.Remove(0, 2)
                        .Insert(0, Environment.NewLine)
                        .Insert(0, Users.Resources.LocalizationResource.MessagingGroups_Information_DeleteMessagingGroup_NamedGroupHasParents);
                    // The title and text are passed as ToString method groups, that is as
                    // delegates rather than as finished strings.
                    CommonDialogHelpers.ShowInformationDialog(Users.Resources.LocalizationResource.MessagingGroups_Confirmation_DeleteMessagingGroups_Title.ToString, warningBuilder.ToString, Facades.ModalDialogIconType.Information);
                }
                else
                {
                    CommonDialogHelpers.ShowInformationDialog(Users.Resources.LocalizationResource.MessagingGroups_Confirmation_DeleteMessagingGroups_Title.ToString, Users.Resources.LocalizationResource.MessagingGroups_Information_DeleteMessagingGroup_SelectedGroupHasParents.ToString, Facades.ModalDialogIconType.Information);
                }

                // Returning here means no group is deleted while any selected group still has
                // parents.
                return;
            }

            // Two or more groups with parents use the plural header, and the list is built the
            // same way.
            if (warningCount > 1)
            {
                warningBuilder.Remove(0, 2)
                .Insert(0, Environment.NewLine)
                .Insert(0, Users.Resources.LocalizationResource.MessagingGroups_Information_DeleteMessagingGroup_NamedGroupsHaveParents);
                CommonDialogHelpers.ShowInformationDialog(Users.Resources.LocalizationResource.MessagingGroups_Confirmation_DeleteMessagingGroups_Title.ToString, warningBuilder.ToString, Facades.ModalDialogIconType.Information);
                return;
            }

            CommonDialogHelpers.ShowConfirmationDialog(Users.Resources.LocalizationResource.MessagingGroups_Confirmation_DeleteMessagingGroups_Title,
                messageBuilder.ToString(),
                Users.Resources.LocalizationResource.MessagingGroups_Confirmation_DeleteMessagingGroups_Question, result =>
                {
                    // The result is a nullable bool, and only an explicit true deletes; false or
                    // null cancels.
                    if (result.HasValue && result.Value)
                    {
                        if (isMultiDelete)
                        {
                            // SelectedItems is read again when the callback runs, not at click
                            // time.
                            ViewModel.DeleteAllCommand.Execute(listMessagingGroups.SelectedItems
                                .Cast<Facades.Models.MessagingGroupModel>()
                                .ToList());
                        }
                        else
                        {
                            ViewModel.DeleteCommand.Execute();
                        }
                    }
                });
        }


        private void ListMessagingGroupsMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount 2 identifies a double-click, and CanExecute is checked first so a
            // disabled command is never run.
            if (e.ClickCount == 2 && ViewModel.EditMessagingGroupCommand.CanExecute())
            {
                ViewModel.EditMessagingGroupCommand.Execute();
            }
        }

        private void listMessagingGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new list is assigned on every change instead of modifying the existing one.
            ViewModel.SelectedItems = listMessagingGroups.SelectedItems
                .Cast<Facades.Models.MessagingGroupModel>()
                .ToList();
        }

    }
}
