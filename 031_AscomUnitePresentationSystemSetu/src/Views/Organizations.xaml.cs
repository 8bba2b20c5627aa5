/*
 * Code-behind for the organizations view that turns keyboard, mouse and focus events into view
 * model commands and direct changes to named controls. Tree nodes are renamed in place by swapping
 * a TextBlock for a TextBox inside the same StackPanel; a slow double click or F2/E starts the
 * edit and losing focus ends it, while the shared editingOrganizationNameInTree flag mutes tree
 * shortcuts in between. Two toggle buttons open add popups that exclude each other and share one
 * Enter/Escape routine. Around a tree sort, the view model's BeforeSort event saves the caret of
 * the last focused TextBox, and the aggregated TreeIsSortedEvent later restores focus and that
 * selection.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    using Ascom.Unite.Presentation.Common.CompositeEvents;
    using Ascom.Unite.Presentation.Common.Extensions;
    using Ascom.Unite.Presentation.Common.Helpers;
    using Ascom.Unite.Presentation.Controls;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Facades.NewModels;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Presentation.SystemSetup.Resources;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Prism.Events;

    [ViewExport("Organizations")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Organizations
    {        
        /// <summary>
        /// Indicates that an organization name is edited in the tree node
        /// </summary>
        private bool editingOrganizationNameInTree;

        private bool isLoaded;

        /// <summary>
        /// Focus control for get focus and editing logic
        /// </summary>
        private Control focusControl;

        /// <summary>
        /// The selection start for the focus control
        /// </summary>
        private int selectionStart;

        /// <summary>
        /// The selection length for the focus control
        /// </summary>
        private int selectionLength;

        /// <summary>
        /// The control text for the focus control
        /// </summary>
        private string controlText;

        /// <summary>
        /// organization name before user starts editing
        /// </summary>
        private string organizationNameBeforeEdit;

        /// <summary>
        /// Initializes a new instance of the <see cref="Organizations" /> class.
        /// </summary>
        [ImportingConstructor]
        public Organizations(IEventAggregator eventAggregator)
        {
            // InitializeComponent must run first, because the named controls such as
            // RoundingTimerDataGrid are null until the XAML is loaded.
            this.InitializeComponent();

            // The sort-finished notice arrives through the event aggregator, while the
            // sort-starting notice comes from the view model's BeforeSort event hooked in the
            // ViewModel setter; together they bracket each sort.
            eventAggregator.GetEvent<TreeIsSortedEvent>().Subscribe(this.OnTreeIsSorted);
            this.RoundingTimerDataGrid.MouseDoubleClick += this.DoubleClick;
        }

        /// <summary>
        /// MEF injects the view model through this setter, which stores it as the DataContext and
        /// hooks BeforeSort; the getter reads DataContext back, so it returns null if DataContext
        /// holds any other type.
        /// </summary>
        [Import]
        public OrganizationViewModel ViewModel
        {
            get => this.DataContext as OrganizationViewModel;

            set
            {
                this.DataContext = value;
                value.BeforeSort += this.BeforeSort;
            }
        }

        /// <summary>
        /// Called when the tree is sorted.
        /// </summary>
        /// <param name="obj">The Object.</param>
        public void OnTreeIsSorted(bool obj)
        {
            // A null focusControl means nothing is restored; it is cleared whenever an inline tree
            // rename starts, so a sort during a rename leaves focus where it is.
            if (this.focusControl != null)
            {
                this.focusControl.Focus();
                var textBox = this.focusControl as TextBox;
                // The saved selection is reapplied only if the text matches the text captured in
                // BeforeSort; e.g. saved "Ward" with caret 2 and length 0 is restored, but if the
                // text is now "Wards" only focus is restored.
                if (textBox != null && textBox.Text == this.controlText)
                {
                    textBox.SelectionStart = this.selectionStart;
                    textBox.SelectionLength = this.selectionLength;
                }
            }
        }

        /// <summary>
        /// Before when the tree starts sorting, will save focus control selection
        /// </summary>
        private void BeforeSort(object sender, EventArgs e)
        {
            // Only a TextBox has its caret saved; for a focused ComboBox or other control the
            // earlier saved values stay and are checked against the text later.
            if (this.focusControl != null)
            {
                var textBox = this.focusControl as TextBox;

                if (textBox != null)
                {
                    this.selectionStart = textBox.SelectionStart;
                    this.selectionLength = textBox.SelectionLength;
                    this.controlText = textBox.Text;
                }
            }
        }

        /// <summary>
        /// textbox key down event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Digit keys from the top row and the number pad pass through to the TextBox, so only
            // digits can be typed.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                return;
            }

            // Tab and Shift also pass through so focus can still move between fields with Tab and
            // Shift+Tab.
            if (e.Key == Key.Tab || e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                return;
            }

            // Every other key, including Backspace, Delete and the arrow keys, is marked handled
            // and never reaches the TextBox; Escape and Enter are then acted on below.
            e.Handled = true;

            this.CheckForEscapeAndEnter(e);
        }

        /// <summary>
        /// For Escape and Enter, we have to implement the same logic for the multiple and single textboxes
        /// </summary>
        /// <param name="e"></param>
        private void CheckForEscapeAndEnter(KeyEventArgs e)
        {
            // Escape closes whichever add popup is open; a toggle whose IsChecked is null is
            // treated as closed.
            if (e.Key == Key.Escape)
            {
                if (this.AddMultipleButton.IsChecked.HasValue)
                {
                    if (this.AddMultipleButton.IsChecked.Value)
                    {
                        this.AddMultiplePopup.Show = false;
                    }
                }

                if (this.AddSingleButton.IsChecked.HasValue)
                {
                    if (this.AddSingleButton.IsChecked.Value)
                    {
                        this.AddSinglePopup.Show = false;
                    }
                }
            }

            if (e.Key == Key.Enter)
            {
                if (this.AddMultipleButton.IsChecked.HasValue)
                {
                    if (this.AddMultipleButton.IsChecked.Value) //MultipleTextbox is visible
                    {
                        // When the command cannot execute, for example with invalid input, the
                        // popup stays open so the user can correct it.
                        if (this.ViewModel.AddMultipleCommand.CanExecute())
                        {
                            this.ViewModel.AddMultipleCommand.Execute();
                            this.AddMultiplePopup.Show = false;
                        }
                    }
                }

                if (this.AddSingleButton.IsChecked.HasValue)
                {
                    if (this.AddSingleButton.IsChecked.Value) //SingleTextbox is visible
                    {
                        if (this.ViewModel.AddSingleCommand.CanExecute())
                        {
                            this.ViewModel.AddSingleCommand.Execute();
                            this.AddSinglePopup.Show = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// the TreeView's SelectedItem change event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedPropertyChangedEventArgs{T}"/> instance containing the event data.</param>
        private void TreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.ViewModel.SelectedOrganization = e.NewValue as OrganizationExUiModel;

            // A null selection or an Id of 0 clears the name; a Department with a positive Id
            // presets "Unit"; any other case, including a negative Id, also clears it.
            if (this.ViewModel.SelectedOrganization == null || this.ViewModel.SelectedOrganization?.Id == 0)
            {
                this.ViewModel.Name = string.Empty;
            }
            else if (this.ViewModel.SelectedOrganization.Id > 0 &&
                this.ViewModel.SelectedOrganization.Kind == OrganizationKindModel.Department)
            {
                this.ViewModel.Name = "Unit";
            }
            else
            {
                this.ViewModel.Name = string.Empty;
            }
        }

        private void DoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.ViewModel.AddRoundingTimer(this.ViewModel.SelectedRoundingTimer);
        }

        /// <summary>
        /// Shows the textblock and makes textbox as visible and focuses it.
        /// If the organization is the root hide the textbox and show the textblock   
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeTextBlockMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a TextBlock sender is handled, since the rename swaps that TextBlock for its
            // sibling TextBox.
            if (sender == null || sender.GetType() != typeof(TextBlock))
            {
                return;
            }

            // A quick double click is ignored here; only the slower click pattern that
            // MouseButtonHelper.IsSlowDoubleClick accepts starts renaming.
            if (!MouseButtonHelper.IsSlowDoubleClick(sender, e))
            {
                return;
            }

            var selectedOrganizationItem = this.OrganizationTreeView.GetSelectedTreeViewItem();

            // The selected item's Header is cast to OrganizationExUiModel; a node with Id 0 is
            // never renamed.
            if (selectedOrganizationItem == null || ((OrganizationExUiModel)selectedOrganizationItem?.Header)?.Id == 0)
            {
                return;
            }

            // Organizations whose IsSyncedFromAup is true are not renamed here; a null selection
            // counts as false.
            if (this.ViewModel.SelectedOrganization?.IsSyncedFromAup ?? false)
            {
                return;
            }

            var textBlock = (TextBlock)sender;

            var parentStackPanel = textBlock.Parent as StackPanel;

            // The StackPanel is expected to hold the TextBlock first and the editing TextBox last;
            // this swaps which one is shown.
            parentStackPanel.Children.Cast<UIElement>().First().Visibility = Visibility.Collapsed;
            parentStackPanel.Children.Cast<UIElement>().Last().Visibility = Visibility.Visible;

            this.editingOrganizationNameInTree = true;
            // The name is captured before editing so that Escape in TreeTextBoxKeyUp can put it
            // back.
            this.organizationNameBeforeEdit = (parentStackPanel.Children.Cast<UIElement>().Last() as TextBox)?.Text;

            this.focusControl = null;

            parentStackPanel.Children.Cast<UIElement>().Last().Focus();
        }

        /// <summary>
        /// If Enter key is pressed focus treeviewitem
        /// If Escape key is pressed set organization name from temp organization name
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void TreeTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            // Escape with no modifiers restores the saved name and then falls through to the focus
            // step below, so Escape and Enter both end the edit the same way.
            if (sender?.GetType() == typeof(TextBox) && e?.Key == Key.Escape && Keyboard.Modifiers == 0)
            {
                (sender as TextBox).Text = this.organizationNameBeforeEdit;
            }
            else if (sender == null || sender.GetType() != typeof(TextBox) || e == null || e.Key != Key.Enter)
            {
                return;
            }

            // Moving focus to the enclosing TreeViewItem makes the TextBox lose focus, and
            // TreeTextBoxLostFocus then hides it and shows the TextBlock again.
            var selectedTreeViewItem = (sender as TextBox).Ancestors()
                .Where(element => element.GetType() == typeof(TreeViewItem))
                .Select(element => (TreeViewItem)element).First();

            selectedTreeViewItem.Focus();
        }

        private void TreeTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender == null || sender.GetType() != typeof(TextBox))
            {
                return;
            }

            // This undoes the visibility swap made when editing started and clears the flag that
            // mutes tree shortcuts.
            var parentStackPanel = (StackPanel)((TextBox)sender).Parent;

            parentStackPanel.Children.Cast<UIElement>().First().Visibility = Visibility.Visible;
            parentStackPanel.Children.Cast<UIElement>().Last().Visibility = Visibility.Collapsed;

            this.editingOrganizationNameInTree = false;
        }

        private void OrganizationTreeViewKeyUp(object sender, KeyEventArgs e)
        {
            // Disable unexpected behavior when the user edits organization name in the tree.
            if (this.editingOrganizationNameInTree)
            {
                return;
            }

            // The test passes when no modifier or only Control is held; e.g. Shift gives
            // Shift|Control, which is not Control, so it fails, while a bare C passes as well as
            // Ctrl+C.
            if ((Keyboard.Modifiers | ModifierKeys.Control) == ModifierKeys.Control)
            {
                switch (e.Key)
                {
                    case Key.C:
                        if (this.ViewModel.CopyCommand.CanExecute())
                        {
                            this.ViewModel.CopyCommand.Execute();
                        }

                        break;

                    case Key.V:

                        if (this.ViewModel.PasteCommand.CanExecute())
                        {

                            this.ViewModel.PasteCommand.Execute();
                        }

                        break;

                    case Key.X:

                        if (this.ViewModel.CutCommand.CanExecute())
                        {
                            this.ViewModel.CutCommand.Execute();
                        }

                        break;
                }
            }

            // F2 or a bare E starts an inline rename with the same checks and steps as the slow
            // double click.
            if (e.Key == Key.F2 || e.Key == Key.E)
            {
                if (Keyboard.Modifiers == 0)
                {
                    var selectedOrganizationItem = this.OrganizationTreeView.GetSelectedTreeViewItem();

                    if (selectedOrganizationItem == null || ((OrganizationExUiModel)selectedOrganizationItem?.Header)?.Id == 0)
                    {
                        return;
                    }

                    if (this.ViewModel.SelectedOrganization?.IsSyncedFromAup ?? false)
                    {
                        return;
                    }

                    // The first descendant StackPanel with children is the node's outer panel; its
                    // last child is taken as the inner panel holding the TextBlock and TextBox.
                    var parentStackPanel = (StackPanel)selectedOrganizationItem.Descendants().First(tes => tes.GetType() == typeof(StackPanel) && tes.Children().Any());

                    parentStackPanel = (StackPanel)parentStackPanel.Children.Cast<UIElement>().Last();

                    if (parentStackPanel != null)
                    {
                        parentStackPanel.Children.Cast<UIElement>().First().Visibility = Visibility.Collapsed;
                        parentStackPanel.Children.Cast<UIElement>().Last().Visibility = Visibility.Visible;

                        editingOrganizationNameInTree = true;
                        organizationNameBeforeEdit = (parentStackPanel.Children.Cast<UIElement>().Last() as TextBox)?.Text;

                        focusControl = null;

                        parentStackPanel.Children.Cast<UIElement>().Last().Focus();
                    }
                }
            }

            // Delete with no modifiers skips the node with Id 0 and otherwise leaves the decision
            // to DeleteCommand.CanExecute.
            if (e.Key == Key.Delete && Keyboard.Modifiers == 0)
            {
                var selectedOrganizationItem = this.OrganizationTreeView.GetSelectedTreeViewItem();

                if (selectedOrganizationItem == null || ((OrganizationExUiModel)selectedOrganizationItem?.Header)?.Id == 0)
                {
                    return;
                }

                if (this.ViewModel.DeleteCommand.CanExecute())
                {
                    this.ViewModel.DeleteCommand.Execute();
                }
            }

            // A bare D or A checks the matching toggle button, which opens its popup through the
            // checked-state handlers below.
            if (e.Key == Key.D)
            {
                if (Keyboard.Modifiers == 0 && this.AddMultipleButton.IsEnabled)
                {
                    this.AddMultipleButton.IsChecked = true;
                }
            }

            if (e.Key == Key.A)
            {
                if (Keyboard.Modifiers == 0 && this.AddSingleButton.IsEnabled)
                {
                    this.AddSingleButton.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// An key down for org tree text box.
        /// </summary>
        /// <param name="sender">An object with type of TextBox.</param>
        /// <param name="e">The actual event.</param>
        private void TreeTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = (TextBox)sender;

            // Up and Down are always swallowed, and Left or Right only at the text's edges, so the
            // tree cannot move the selection away during a rename; e.g. for "Ward" with
            // SelectionStart 4, which equals the length, Right is swallowed.
            if (e.Key == Key.Down || e.Key == Key.Up ||
                (e.Key == Key.Left && textBox.SelectionStart == 0) || (e.Key == Key.Right && textBox.SelectionStart == textBox.Text.Length))
            {
                e.Handled = true;
            }
        }

        private void AddMultipleButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            // it happens when user clicked somewhere and opened popup
            if (this.AddMultipleButton.IsChecked.HasValue)
            {
                if (this.AddMultipleButton.IsChecked.Value)
                {
                    // The fields are cleared each time the popup opens, so values typed earlier
                    // never show up again.
                    this.ClearAddMultipleTextBoxes();

                    // Unchecking the other toggle keeps the two add popups from being open at
                    // once.
                    this.AddSingleButton.IsChecked = false;

                    // A null selected organization still formats, with an empty name in the
                    // prompt.
                    this.AddDeptText.Text = string.Format(LocalizationResource.Organization_AddDepartmentText, this.ViewModel.SelectedOrganization?.Name);
                }
            }
        }

        private void AddSingleButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            // it happens when user clicked somewhere and opened popup
            if (this.AddSingleButton.IsChecked.HasValue)
            {
                if (this.AddSingleButton.IsChecked.Value)
                {
                    this.ClearAddSingleTextBox();

                    this.AddMultipleButton.IsChecked = false;

                    // With no selection, the Id test is false but the Kind test is true, so the
                    // custom-kind prompt is used; the Department prompt is reached only for a
                    // selected Department whose Id is not 0.
                    if (this.ViewModel.SelectedOrganization?.Id == 0 || this.ViewModel.SelectedOrganization?.Kind != OrganizationKindModel.Department)
                    {
                        this.AddText.Text = string.Format(LocalizationResource.Organization_AddTextForCustomKind, this.ViewModel.SelectedOrganization?.Name);
                        return;
                    }

                    if (this.ViewModel.SelectedOrganization != null)
                    {
                        this.AddText.Text = string.Format(LocalizationResource.Organization_AddTextForDepartment, this.ViewModel.SelectedOrganization?.Name);
                    }
                }
            }
        }

        private void ClearAddMultipleTextBoxes()
        {
            this.AddDeptText.Text = string.Empty;
            this.UnitsInputNumberText.Text = string.Empty;
            this.DepartmentsInputNumberText.Text = string.Empty;
        }

        private void ClearAddSingleTextBox()
        {
            this.AddText.Text = string.Empty;
            this.SingleInputNumberText.Text = string.Empty;
            this.NodeNameText.Text = string.Empty;

            // There is a build in binding mechansm from WPF in that case is better to rely on it
            if (this.OrganizationCustomKindsCombo.IsEnabled)
            {
                this.OrganizationCustomKindsCombo.Text = string.Empty;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:GotFocus" /> event.
        /// Used for remembering last focused control which are not part of the tree view
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Any control raising this handler becomes the one whose focus and caret are restored
            // after a tree sort.
            this.focusControl = sender as Control;
        }

        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scroller = (ScrollViewer)sender;
            // The offset moves against the wheel delta, so a wheel-up delta of 120 lowers
            // VerticalOffset by 120 and scrolls up; marking the event handled stops inner controls
            // from scrolling instead.
            scroller.ScrollToVerticalOffset(scroller.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Handles what to do when the combobox loses focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var comboBox = (ComboBox)sender;

            // An existing item is already selected, so nothing new is created.
            if (comboBox.SelectedItem != null)
            {
                return;
            }

            // Empty or whitespace-only text falls back to the first item instead of creating a
            // kind.
            if (string.IsNullOrWhiteSpace(comboBox.Text))
            {
                comboBox.SelectedIndex = 0;
                return;
            }

            var naturalSortComparer = new NaturalSortComparer();

            // Typed text that matches no item becomes a new kind, with its name trimmed.
            var newKind = new OrganizationCustomKindNewModel
            {
                Name = comboBox.Text?.Trim() ?? string.Empty,
            };

            // The kind is inserted in order using NaturalSortComparer on Name, keeping the list
            // sorted without a full re-sort.
            this.ViewModel.OrganizationCustomKinds.AddOrdered(newKind, (t1, t2) => naturalSortComparer.CompareTo(t1.Name, t2.Name));

            // Names equal to "department" or "departments", ignoring case, go only into the full
            // list and not the filtered one; e.g. " Department " trims to "Department" and is left
            // out.
            if (newKind.Name.ToLowerInvariant() != "department" && newKind.Name.ToLowerInvariant() != "departments")
            {
                this.ViewModel.FilteredOrganizationCustomKinds.AddOrdered(newKind, (t1, t2) => naturalSortComparer.CompareTo(t1.Name, t2.Name));
            }

            // Selecting the new kind means a later lost-focus leaves at the first check and adds
            // nothing more.
            comboBox.SelectedItem = newKind;
        }

        private void OnComboBoxFocus(object sender, RoutedEventArgs e)
        {
            this.focusControl = sender as Control;

            ComboBox comboBox = (ComboBox)sender;
            if (comboBox != null)
            {
                // PART_EditableTextBox is the standard template part of an editable ComboBox;
                // limiting it caps a typed kind name at 40 characters.
                TextBox textBox = (TextBox)comboBox.Template.FindName("PART_EditableTextBox", comboBox);
                if (textBox != null)
                {
                    textBox.MaxLength = 40;
                }
            }
        }

        private void InputNumberText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The input TextBox takes focus as soon as it becomes visible, so digits can be typed
            // right after a popup opens.
            if (((TextBox)sender).Visibility == Visibility.Visible)
            {
                ((TextBox)sender)?.Focus();
            }
        }

        private void SingleTextKeyDown(object sender, KeyEventArgs e)
        {
            // Unlike TextBoxKeyDown, no digit filter applies here, so any text can be typed and
            // only Escape and Enter get special handling.
            this.CheckForEscapeAndEnter(e);
        }
    }
}
