/*
 * Code-behind for the messaging settings shell, which edits a DataGrid of predefined messages. The
 * view model raises events when a message is added or edited, and the view selects the matching
 * row and focuses and selects the text box tagged "txtLabel" in that row. Enter and Escape are
 * routed to the view model's save and cancel-edit commands. Organization checkboxes, combo boxes
 * and drop-down lists copy their choices back into the message or forward them to the view model's
 * OrganizationSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Prism.Wpf;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    /// Interaction logic for UniteMessagingSettingsShell.xaml
    /// </summary>
    [ViewExport("UniteMessagingSettingsShell")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class UniteMessagingSettingsShell
    {
        public UniteMessagingSettingsShell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles NewMessage on the assumption that the new message is the last grid item, so the
        /// grid must hold at least one item. The row is scrolled into view first so that it has a
        /// container before the label text box is searched.
        /// </summary>
        private void ViewModelNewMessage()
        {
            int selectedIndex = PredefinedMessagesEdit.Items.Count - 1;
            var first = PredefinedMessagesEdit.Items[selectedIndex];
            PredefinedMessagesEdit.SelectedItem = first;
            PredefinedMessagesEdit.ScrollIntoView(first);
            SelectFirstColumnText(first);
        }

        [Import]
        public UniteMessagingSettingsShellViewModel ViewModel {
            get => DataContext as UniteMessagingSettingsShellViewModel;
            // Each time this is assigned, the view attaches handlers to the view model's
            // new-message, edit-message and edit-done events.
            set
            {
                this.DataContext = value;
                ViewModel.NewMessage += ViewModelNewMessage;
                ViewModel.EditMessage += ViewModel_EditMessage;
                ViewModel.EditDoneMessage += ViewModel_EditDoneMessage;
            }
        }

        private void ViewModel_EditDoneMessage()
        {
        }

        private void ViewModel_EditMessage(UniteMessagePredefinedNewModel message)
        {
            SelectFirstColumnText(message);
        }

        private void SelectFirstColumnText(object item)
        {
            // ContainerFromItem returns null when no row exists for the item, for example a
            // virtualized row that is off screen, and then nothing is focused.
            if (PredefinedMessagesEdit.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row)
            {
                // The search matches the element's Tag, not its Name, so the XAML must tag the
                // label text box "txtLabel".
                var textBox = FindChild<TextBox>(row, "txtLabel");
                if (textBox != null)
                {
                    // The focus and select-all are queued on the dispatcher rather than run at
                    // once, which gives pending work such as layout and input a chance to finish
                    // first.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                        () =>
                        {
                            textBox.Focus();
                            Keyboard.Focus(textBox);
                            textBox.SelectAll();
                        }));
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree. Children that are not T are searched recursively.
        /// A T whose Tag equals childName is returned, and a T that does not match is searched
        /// further. With an empty childName the first T found is returned. The method returns null
        /// when parent is null or nothing matches.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
            where T : DependencyObject
        {
            if (parent == null)
                return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (!(child is T))
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    if (child is FrameworkElement frameworkElement && (string)frameworkElement.Tag == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                        break;
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }

        private void PredefinedMessagesEditOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDownOrUp(true, sender, e);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            OnKeyDownOrUp(false, sender, e);
        }

        /// <summary>
        /// Keys from controls whose DataContext is not a predefined message are ignored.
        /// </summary>
        private void OnKeyDownOrUp(bool isDown, object sender, KeyEventArgs e)
        {
            UniteMessagePredefinedNewModel message = (sender as Control)?.DataContext as UniteMessagePredefinedNewModel;
            if (message == null)
                return;

            CheckForEnterOrEscape(isDown, e, message);
        }

        /// <summary>
        /// Only key-down events with no modifier keys act, so calls from OnKeyUp never do anything.
        /// Enter saves only if the save command allows it, while Escape always cancels the edit.
        /// The method returns true when it handled the key.
        /// </summary>
        private bool CheckForEnterOrEscape(bool isDown, KeyEventArgs e, UniteMessagePredefinedNewModel message)
        {
            if (isDown && Keyboard.Modifiers == ModifierKeys.None)
            {
                if (e.Key == Key.Return && ViewModel.SaveCommand.CanExecute(message))
                {
                    ViewModel.SaveCommand.Execute(message);
                    return true;
                }
                if (e.Key == Key.Escape)
                {
                    ViewModel.CancelEditCommand.Execute(message);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the message's existing OrganizationIds collection in place with the drop-down's
        /// selected IDs. For example, {1, 2} becomes {3} when only organization 3 is chosen. A null
        /// collection is left as it is.
        /// </summary>
        private void OrganizationDropDownList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dd = (Presentation.Controls.OrganizationListBox.Views.OrganizationDropDownList)sender;
            if (dd.DataContext is UniteMessagePredefinedNewModel message)
            {
                var ids = message.OrganizationIds;
                IEnumerable<int> selecteOrgIds = dd.SelectedOrganizations.Select(o => o.Id);
                if (ids != null)
                {
                    ids.Clear();
                    foreach (int id in selecteOrgIds)
                        ids.Add(id);
                }
            }
        }

        /// <summary>
        /// After the drop-down reloads its organizations, the message is asked to raise its
        /// checked-organizations change notification.
        /// </summary>
        public void FilterOrgs_OnOrganizationsRefreshed(object sender, EventArgs e)
        {
            var dd = ((Presentation.Controls.OrganizationListBox.Views.OrganizationDropDownList)sender);
            UniteMessagePredefinedNewModel message = dd.DataContext as UniteMessagePredefinedNewModel;
            message.RaiseCheckedOrganizationsChanged();
        }

        private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            HandleCheckBoxEvent(sender);
        }

        private void ToggleButton_OnUnchecked(object sender, RoutedEventArgs e)
        {
            HandleCheckBoxEvent(sender);
        }

        /// <summary>
        /// Check and uncheck events forward the row's organization to the view model, and events
        /// from other data contexts are ignored.
        /// </summary>
        private void HandleCheckBoxEvent(object sender)
        {
            OrganizationUiModel organization = (sender as Control)?.DataContext as OrganizationUiModel;
            if (organization != null)
            {
                ViewModel.OrganizationSelected(organization);
            }
        }

        /// <summary>
        /// While a message is being edited, Enter or Escape handled here is marked as handled so
        /// the grid does not also process it. Any other key is passed on.
        /// </summary>
        private void PredefinedMessagesEdit_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (ViewModel.CurrentEditMessage != null)
            {
                if (CheckForEnterOrEscape(true, e, ViewModel.CurrentEditMessage))
                {
                    e.Handled = true;
                    return;
                }
            }
            e.Handled = false;
        }

        private void OrganizationSelected(object sender, RoutedEventArgs e)
        {
            HandleCheckBoxEvent(sender);
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The work is deferred at ContextIdle priority so that it runs after the combo box has
            // finished applying the selection. For example, picking an organization whose
            // IsSelected is true sets it to false before it is passed to OrganizationSelected.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var organization = (sender as ComboBox).SelectedItem as OrganizationUiModel;
                if (organization != null)
                {
                    // This selection mean that user want to remove this organization, not add it.
                    organization.IsSelected = !organization.IsSelected;
                    ViewModel.OrganizationSelected(organization);
                }
            }), DispatcherPriority.ContextIdle);
        }
    }
}
