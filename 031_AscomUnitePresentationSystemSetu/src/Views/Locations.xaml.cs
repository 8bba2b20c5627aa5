/*
 * Code-behind for a location management view with a location tree, inline renaming of tree nodes,
 * keyboard shortcuts that run view-model commands, two mutually exclusive popups for adding one or
 * many locations, a search panel with an organization filter, and a beacon list. Tree and key
 * handlers mostly forward to LocationsViewModel commands after checks that skip the site node (Id
 * 0) and locations flagged IsSyncedFromAup. focusControl and the caret snapshot are shared state:
 * focus handlers record the focused control, BeforeSort saves its caret before the tree is
 * re-sorted, and OnTreeIsSorted puts focus and caret back afterwards. editingLocationNameInTree is
 * set while a tree node's name editor is visible and turns off the tree's single-key shortcuts.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Common.Helpers;
using Ascom.Unite.Presentation.Controls.OrganizationTreeView;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.EventArguments;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Commands;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.UtilityLibrary.Comparers;
using Prism.Events;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    /// Interaction logic for Locations.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExport(nameof(Locations))]
    [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling")]
    public partial class Locations
    {
        /// <summary>
        /// True from the moment a node's name TextBox is shown until it loses focus; while true,
        /// LocationTreeViewKeyUp returns at once, so typing E, D, A or Delete into the name does
        /// not trigger tree shortcuts.
        /// </summary>
        private bool editingLocationNameInTree;
        /// <summary>
        /// Last control that reported focus through OnGotFocus or OnComboBoxFocus; OnTreeIsSorted
        /// refocuses it. Starting a tree rename sets it to null so a later sort does not pull focus
        /// away from the name editor.
        /// </summary>
        private Control focusControl;
        /// <summary>
        /// Caret start, caret length and text of the focused TextBox, captured in BeforeSort and
        /// compared or restored in OnTreeIsSorted.
        /// </summary>
        private int selectionStart;
        private int selectionLength;
        private string controlText;
        /// <summary>
        /// Name shown in the tree editor when editing began; Escape in TreeTextBoxKeyUp writes it
        /// back.
        /// </summary>
        private string locationNameBeforeEdit;

        /// <summary>
        /// The view is exported as shared, so a single instance receives TreeIsSortedEvent for as
        /// long as it lives.
        /// </summary>
        [ImportingConstructor]
        public Locations(IEventAggregator eventAggregator)
        {
            this.InitializeComponent();
            eventAggregator.GetEvent<TreeIsSortedEvent>().Subscribe(this.OnTreeIsSorted);
        }

        /// <summary>
        /// The getter returns null when the DataContext is not a LocationsViewModel. The setter
        /// dereferences the value, and the handlers it attaches are never detached, so each
        /// assignment adds another pair.
        /// </summary>
        [Import]
        [SuppressMessage("Design", "CA1044:Properties should not be write only")]
        public LocationsViewModel ViewModel
        {
            get => this.DataContext as LocationsViewModel;
            set
            {
                this.DataContext = value;
                // Closing of the add-multiple popup after a successful add is queued through the
                // Dispatcher helper rather than done inline in the event handler.
                value.AddMultipleLocationsSucceeded += (sender, args) => { Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() => { this.addMultiplePopUp.Show = false; }); };
                value.BeforeSort += this.BeforeSort;
            }
        }

        /// <summary>
        /// Refocuses the remembered control after a sort. The saved selection is reapplied only
        /// when the text still matches, since offsets from a different text may not fit: text "Room
        /// 12" saved with start 5 and length 2 reselects "12", but if the text is now "Room 3" the
        /// caret is left as focusing placed it.
        /// </summary>
        public void OnTreeIsSorted(bool obj)
        {
            if (this.focusControl != null)
            {
                this.focusControl.Focus();
                if (this.focusControl is TextBox textBox)
                {
                    if (textBox.Text == this.controlText)
                    {
                        textBox.SelectionStart = this.selectionStart;
                        textBox.SelectionLength = this.selectionLength;
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the view model sorts. It stores the caret of the focused TextBox so
        /// OnTreeIsSorted can restore it; a non-TextBox focus control stores nothing.
        /// </summary>
        private void BeforeSort(object sender, EventArgs e)
        {
            if (this.focusControl != null && this.focusControl is TextBox textBox)
            {
                this.selectionStart = textBox.SelectionStart;
                this.selectionLength = textBox.SelectionLength;
                this.controlText = textBox.Text;
            }
        }

        /// <summary>
        /// Numeric filter for the add-multiple inputs: top-row and numpad digits, Tab and both
        /// Shift keys pass, and every other key is marked handled so it is not typed. Marking Enter
        /// or Escape handled does not stop CheckForEscapeAndEnter from running just after, so those
        /// keys still submit or close the popup.
        /// </summary>
        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key < Key.D0 || e.Key > Key.D9)
            {
                if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                {
                    if (e.Key != Key.Tab && e.Key != Key.LeftShift && e.Key != Key.RightShift)
                    {
                        e.Handled = true;
                    }
                }
            }

            this.CheckForEscapeAndEnter(e);
        }

        /// <summary>
        /// Escape closes whichever add popup has its toggle checked. Enter runs that popup's add
        /// command only when CanExecute is true and then closes it. A null IsChecked counts as
        /// unchecked.
        /// </summary>
        private void CheckForEscapeAndEnter(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (this.addMultipleButton.IsChecked.HasValue)
                {
                    if (this.addMultipleButton.IsChecked.Value)
                    {
                        this.addMultiplePopUp.Show = false;
                    }
                }

                if (this.addSingleButton.IsChecked.HasValue)
                {
                    if (this.addSingleButton.IsChecked.Value)
                    {
                        this.addSinglePopup.Show = false;
                    }
                }
            }

            if (e.Key == Key.Enter)
            {
                if (this.addMultipleButton.IsChecked.HasValue)
                {
                    if (this.addMultipleButton.IsChecked.Value && this.ViewModel.AddMultipleCommand.CanExecute())
                    {
                        this.ViewModel.AddMultipleCommand.Execute();
                        this.addMultiplePopUp.Show = false;
                    }
                }

                if (this.addSingleButton.IsChecked.HasValue)
                {
                    if (this.addSingleButton.IsChecked.Value && this.ViewModel.AddSingleCommand.CanExecute())
                    {
                        this.ViewModel.AddSingleCommand.Execute();
                        this.addSinglePopup.Show = false;
                    }
                }
            }
        }

        /// <summary>
        /// Filter for the single-add number input: like TextBoxKeyDown, but Enter passes and Shift
        /// is blocked. It does not call CheckForEscapeAndEnter, so Enter here only reaches the
        /// popup through other handlers.
        /// </summary>
        private void SingleTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key < Key.D0 || e.Key > Key.D9)
            {
                if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                {
                    if (e.Key != Key.Tab && e.Key != Key.Enter)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Any selected item that is not a LocationExUiModel sets the view model's selection to
        /// null.
        /// </summary>
        private void TreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.ViewModel.SelectedLocation = this.LocationTreeView.SelectedItem as LocationExUiModel;
        }

        /// <summary>
        /// Starts inline renaming on a slow double click of a node's TextBlock. The site node (Id
        /// 0), a missing selection and synced locations are refused. The code expects the
        /// TextBlock's parent StackPanel to hold the read-only TextBlock first and the editing
        /// TextBox last.
        /// </summary>
        private void TreeTextBlockMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender == null
                || sender.GetType() != typeof(TextBlock)
                || !MouseButtonHelper.IsSlowDoubleClick(sender, e))
            {
                return;
            }

            var selectedItem = this.LocationTreeView.GetSelectedTreeViewItem();

            // deal with the site node
            if (selectedItem == null || selectedItem.Header is LocationExUiModel { Id: 0 })
            {
                return;
            }

            if (this.ViewModel.SelectedLocation?.IsSyncedFromAup ?? false)
            {
                return;
            }

            var stackPanel = (StackPanel)((TextBlock)sender).Parent;
            stackPanel.Children.Cast<UIElement>().First().Visibility = Visibility.Collapsed;
            stackPanel.Children.Cast<UIElement>().Last().Visibility = Visibility.Visible;
            // Same sequence as the F2/E path: flag the edit, remember the old name for Escape,
            // clear focusControl, then focus the editor.
            this.editingLocationNameInTree = true;
            this.locationNameBeforeEdit = (stackPanel.Children.Cast<UIElement>().Last() as TextBox)?.Text;
            this.focusControl = null;
            stackPanel.Children.Cast<UIElement>().Last().Focus();
        }

        /// <summary>
        /// Escape with no modifiers restores the name from before the edit, and Enter keeps the
        /// typed name. Both then move focus to the enclosing TreeViewItem, which raises LostFocus
        /// on the editor and hides it again. Every other key returns without action.
        /// </summary>
        private void TreeTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (sender?.GetType() == typeof(TextBox) && e?.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
            {
                (sender as TextBox).Text = this.locationNameBeforeEdit;
            }
            else if (sender == null || sender.GetType() != typeof(TextBox) || e == null || e.Key != Key.Enter)
            {
                return;
            }

            ((TextBox)sender).Ancestors().Where(element => element.GetType() == typeof(TreeViewItem)).Select(element => (TreeViewItem)element).First().Focus();
        }

        /// <summary>
        /// Shows the TextBlock again, hides the TextBox and ends edit mode. Whatever text the
        /// TextBox holds at that moment is left as it is.
        /// </summary>
        private void TreeTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender == null || sender.GetType() != typeof(TextBox))
            {
                return;
            }

            var stackPanel = (StackPanel)((TextBox)sender).Parent;
            stackPanel.Children.Cast<UIElement>().First().Visibility = Visibility.Visible;
            stackPanel.Children.Cast<UIElement>().Last().Visibility = Visibility.Collapsed;
            this.editingLocationNameInTree = false;
        }

        /// <summary>
        /// Tree shortcuts. Ctrl+C, Ctrl+V and Ctrl+X run the copy, paste and cut commands when they
        /// can execute. F2 or E starts renaming, Delete deletes, D opens add-multiple and A opens
        /// add-single; all of these require no modifiers, so a Ctrl chord never also triggers one
        /// of them.
        /// </summary>
        private void LocationTreeViewKeyUp(object sender, KeyEventArgs e)
        {
            if (this.editingLocationNameInTree)
            {
                return;
            }

            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                switch (e.Key)
                {
                    case Key.C:
                    {
                        if (this.ViewModel.CopyCommand.CanExecute())
                        {
                            this.ViewModel.CopyCommand.Execute();
                            break;
                        }

                        break;
                    }

                    case Key.V:
                    {
                        if (this.ViewModel.PasteCommand.CanExecute())
                        {
                            this.ViewModel.PasteCommand.Execute();
                        }

                        break;
                    }

                    case Key.X:
                    {
                        if (this.ViewModel.CutCommand.CanExecute())
                        {
                            this.ViewModel.CutCommand.Execute();
                            break;
                        }

                        break;
                    }
                }
            }

            if (e.Key == Key.F2 || e.Key == Key.E)
            {
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    var selectedItem = this.LocationTreeView.GetSelectedTreeViewItem();

                    // deal with the site node
                    if (selectedItem == null || selectedItem.Header is LocationExUiModel { Id: 0 })
                    {
                        return;
                    }

                    if (this.ViewModel.SelectedLocation?.IsSyncedFromAup ?? false)
                    {
                        return;
                    }

                    // Finds the first descendant StackPanel with children, which is the node's
                    // row, and takes its last child as the panel that holds the TextBlock and the
                    // editing TextBox.
                    var parent = selectedItem.Descendants().First(tes => tes.GetType() == typeof(StackPanel) && tes.Children().Any());
                    var stackPanel = (StackPanel)((StackPanel)parent).Children.Last();
                    if (stackPanel != null)
                    {
                        stackPanel.Children.Cast<UIElement>().First().Visibility = Visibility.Collapsed;
                        stackPanel.Children.Cast<UIElement>().Last().Visibility = Visibility.Visible;
                        this.editingLocationNameInTree = true;
                        this.locationNameBeforeEdit = (stackPanel.Children.Cast<UIElement>().Last() as TextBox)?.Text;
                        this.focusControl = null;
                        stackPanel.Children.Cast<UIElement>().Last().Focus();
                    }
                }
            }

            // The site node is still excluded here even when DeleteCommand reports that it can
            // execute.
            if (e.Key == Key.Delete)
            {
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    if (this.ViewModel.DeleteCommand.CanExecute())
                    {
                        var selectedItem = this.LocationTreeView.GetSelectedTreeViewItem();

                        // deal with the site node
                        if (selectedItem == null || selectedItem.Header is LocationExUiModel { Id: 0 })
                        {
                            return;
                        }

                        this.ViewModel.DeleteCommand.Execute();
                    }
                }
            }

            // Checking a toggle button fires its checked handler, which opens that popup's setup
            // and unchecks the other toggle.
            if (e.Key == Key.D)
            {
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    if (this.addMultipleButton.IsEnabled)
                    {
                        this.addMultipleButton.IsChecked = true;
                    }
                }
            }

            if (e.Key == Key.A)
            {
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    if (this.addSingleButton.IsEnabled)
                    {
                        this.addSingleButton.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stops arrow keys from leaving the name editor and moving the tree selection. Up and Down
        /// are always stopped, Left only at the start of the text and Right only at its end. For
        /// example, with text "Ward" and the caret at 4, Right is stopped.
        /// </summary>
        private void TreeTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = (TextBox)sender;
            if (e.Key == Key.Down
                || e.Key == Key.Up
                || (e.Key == Key.Left && textBox.SelectionStart == 0)
                || (e.Key == Key.Right && textBox.SelectionStart == textBox.Text.Length))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The two add popups exclude each other: opening one clears its inputs, unchecks the other
        /// toggle, and writes a header that names the current selection. The header is formatted
        /// after the clear, so it stays.
        /// </summary>
        private void AddMultipleButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            if (this.addMultipleButton.IsChecked.HasValue)
            {
                if (this.addMultipleButton.IsChecked.Value)
                {
                    this.ClearAddMultipleTextBoxes();
                    this.addSingleButton.IsChecked = false;
                    this.AddLocationsText.Text = string.Format(LocalizationResource.Location_AddTextForCustomKind, this.ViewModel.SelectedLocation?.Name);
                }
            }
        }

        /// <summary>
        /// Mirror of AddMultipleButtonCheckedStateChanged for the single-add popup and its header.
        /// </summary>
        private void AddSingleButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            if (this.addSingleButton.IsChecked.HasValue)
            {
                if (this.addSingleButton.IsChecked.Value)
                {
                    this.ClearAddSingleTextBox();
                    this.addMultipleButton.IsChecked = false;
                    this.AddText.Text = string.Format(LocalizationResource.Location_AddTextForCustomKind, this.ViewModel.SelectedLocation?.Name);
                }
            }
        }

        /// <summary>
        /// Only marks the ok click as handled; no other work happens here.
        /// </summary>
        private void OnAddMultiplePopupOkClick(object sender, IsHandledEventArgs eventArgs)
        {
            eventArgs.IsHandled = true;
        }

        /// <summary>
        /// Remembers the control so OnTreeIsSorted can refocus it after a sort.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            this.focusControl = sender as Control;
        }

        /// <summary>
        /// A press inside a ListBox goes on only when the hit element sits inside a CheckBox. Any
        /// other press, such as on the list's scrolling area, is marked handled during the preview
        /// phase so it reaches nothing below.
        /// </summary>
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            //To ignore the event of the control that we use to scroll, based on https://social.msdn.microsoft.com/Forums/vstudio/en-US/2e4276fb-9fbb-4a1c-bec3-7ac72ebd53b6/disable-checkbox-of-listview-when-scrolling?forum=wpf
            if (e.Source is FrameworkElement && e.Source is ListBox)
            {
                var fe = FindParent<CheckBox>((e.Source as ListBox).InputHitTest(e.GetPosition(e.Source as ListBox)) as FrameworkElement);
                e.Handled = fe == null;
            }
        }

        /// <summary>
        /// Walks up the visual tree by recursion and returns the nearest ancestor of type T, never
        /// the child itself. It returns null when the root is reached without a match.
        /// </summary>
        private static T FindParent<T>(DependencyObject child)
            where T : DependencyObject
        {
            // Get parent item.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // we've reached the end of the tree
            if (parentObject == null)
            {
                return null;
            }

            // check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent == null)
            {
                parent = FindParent<T>(parentObject);
            }

            return parent;
        }

        /// <summary>
        /// Enter in the beacon input runs the add button's command with the typed text as
        /// parameter, guarded by CanExecute.
        /// </summary>
        private void BeaconExternalIdentityInput_KeyDown(object sender, KeyEventArgs e)
        {
            var addCommand = this.BeaconExternalIdentityAdd.Command;
            if (e.Key == Key.Enter && addCommand.CanExecute(this.BeaconExternalIdentityInput.Text))
            {
                addCommand.Execute(this.BeaconExternalIdentityInput.Text);
            }
        }

        /// <summary>
        /// Delete in the beacon list runs the delete button's command on the view model's selected
        /// beacon, guarded by CanExecute.
        /// </summary>
        private void BeaconsList_KeyDown(object sender, KeyEventArgs e)
        {
            var deleteCommand = this.BeaconExternalIdentityDelete.Command;
            if (e.Key == Key.Delete && deleteCommand.CanExecute(this.ViewModel.SelectedBeacon))
            {
                deleteCommand.Execute(this.ViewModel.SelectedBeacon);
            }
        }

        /// <summary>
        /// Scrolling with the mouse wheel, listviews
        /// are quite small so bubble the event up
        /// </summary>
        private void HandlePreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Stops the small ListBox from consuming the wheel. The original event is marked
            // handled, and a new MouseWheel event with the same delta is raised on the ListBox's
            // parent so an outer scroller can act on it. A parent that is not a UIElement gets
            // nothing.
            if (sender is ListBox && !e.Handled)
            {
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                if (((ListBox)sender)!.Parent is UIElement item)
                {
                    item!.RaiseEvent(eventArg);
                }
            }
        }

        /// <summary>
        /// Scrolls by the raw wheel delta: offset 300 with delta 120 (wheel forward) becomes 180,
        /// moving up by 120 units; delta -120 moves down.
        /// </summary>
        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Empties the header and every count input of the add-multiple popup.
        /// </summary>
        private void ClearAddMultipleTextBoxes()
        {
            this.AddLocationsText.Text = string.Empty;
            this.BuildingsInputNumberText.Text = string.Empty;
            this.FloorsInputNumberText.Text = string.Empty;
            this.CorridorsInputNumberText.Text = string.Empty;
            this.RoomsInputNumberText.Text = string.Empty;
            this.BedsInputNumberText.Text = string.Empty;
            this.ToiletsInputNumberText.Text = string.Empty;
        }

        /// <summary>
        /// The kind combo is cleared only when enabled, so a disabled combo keeps its text.
        /// </summary>
        private void ClearAddSingleTextBox()
        {
            this.AddText.Text = string.Empty;
            this.SingleInputNumberText.Text = string.Empty;
            this.NodeNameText.Text = string.Empty;
            if (this.LocationCustomKindsCombo.IsEnabled)
            {
                this.LocationCustomKindsCombo.Text = string.Empty;
            }
        }

        /// <summary>
        /// When the combo loses focus with typed text that matches no item, a new custom kind with
        /// that name is created. The same instance is inserted by name order into all three kind
        /// collections and then selected. An existing selection or empty text leaves everything
        /// unchanged.
        /// </summary>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var control = (ComboBox)sender;
            if (control.SelectedItem != null || string.IsNullOrEmpty(control.Text))
            {
                return;
            }

            var comparer = new NaturalSortComparer();
            var locationCustomKind = new LocationCustomKindNewModel() { Name = control.Text };
            this.ViewModel.LocationCustomKinds.AddOrdered(locationCustomKind, (t1, t2) => comparer.CompareTo(t1.Name, t2.Name));
            this.ViewModel.FilteredLocationCustomKinds.AddOrdered(locationCustomKind, (t1, t2) => comparer.CompareTo(t1.Name, t2.Name));
            this.ViewModel.FilteredLocationKinds.AddOrdered(locationCustomKind, (t1, t2) => comparer.CompareTo(t1.Name, t2.Name));
            control.SelectedItem = locationCustomKind;
        }

        /// <summary>
        /// Records focus and caps typing at 40 characters through the template's
        /// PART_EditableTextBox. A template without that part leaves the length unlimited.
        /// </summary>
        private void OnComboBoxFocus(object sender, RoutedEventArgs e)
        {
            this.focusControl = sender as Control;
            var cb = (ComboBox)sender;
            if (cb != null)
            {
                var editableTextBoxControl = (TextBox)cb.Template.FindName("PART_EditableTextBox", cb);
                if (editableTextBoxControl != null)
                {
                    editableTextBoxControl.MaxLength = 40;
                }
            }
        }

        /// <summary>
        /// Forwards Enter and Escape to the shared popup submit and close logic.
        /// </summary>
        private void SingleTextKeyDown(object sender, KeyEventArgs e)
        {
            this.CheckForEscapeAndEnter(e);
        }

        private void ComboKeyDown(object sender, KeyEventArgs e)
        {
            this.CheckForEscapeAndEnter(e);
        }

        /// <summary>
        /// Runs on every key release. With empty text and no organization filter the search is
        /// reset instead of executed, so clearing the box also clears the results.
        /// </summary>
        private void SearchKeyUp(object sender, KeyEventArgs e)
        {
            this.ViewModel.SearchText = this.searchTextBox.Text;
            if (string.IsNullOrEmpty(this.ViewModel.SearchText) && this.ViewModel.FilterOrganizations.Count <= 0)
            {
              this.ClearSearchData(null, null);
              return;
            }

            this.ViewModel.SearchCommand.Execute();
        }

        /// <summary>
        /// Same rule as SearchKeyUp: an empty search with no selected organizations resets, and
        /// anything else runs a new search.
        /// </summary>
        private void FilterOrgs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var orgsCb = (OrganizationComboBoxTreeView)sender;
            if (orgsCb != null)
            {
                this.ViewModel.FilterOrganizations = orgsCb.SelectedOrganizations;
            }

            if (string.IsNullOrEmpty(this.ViewModel.SearchText) && this.ViewModel.FilterOrganizations.Count <= 0)
            {
                this.ClearSearchData(null, null);
                return;
            }

            this.ViewModel.SearchCommand.Execute();
        }

        /// <summary>
        /// Resets text in the view model and the box, the organization selection and the results
        /// list; sender and event args are unused, so null may be passed.
        /// </summary>
        private void ClearSearchData(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SearchText = this.searchTextBox.Text = string.Empty;
            this.filterOrgs.SelectedOrganizations = new ObservableCollection<OrganizationModel>();
            this.ViewModel.SearchedLocations.Clear();
        }

        /// <summary>
        /// Reacts only when exactly one item is added and its exact runtime type is
        /// LocationExUiModel. The view model maps the search hit to a tree model, and its container
        /// is then selected, scrolled into view and focused; a node with no generated container is
        /// left alone.
        /// </summary>
        private void SearchedLocations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null)
            {
                return;
            }

            if (e.AddedItems.Count == 1 &&
          e.AddedItems[0].GetType() == typeof(LocationExUiModel))
            {
                var locationEx = this.ViewModel.SetSearchedLocation((LocationExUiModel)e.AddedItems[0]);
                var locationItem = this.SelectTreeViewItem(this.LocationTreeView, locationEx);

                if (locationItem != null)
                {
                    locationItem.IsSelected = true;
                    locationItem.BringIntoView();
                    locationItem.Focus();
                }
            }
        }

        /// <summary>
        /// Depth-first search through generated containers for the item's TreeViewItem.
        /// ContainerFromItem returns null for children that have not been generated, such as those
        /// under collapsed nodes, so such items yield null. Despite its name it only returns the
        /// container, and the caller selects it.
        /// </summary>
        private TreeViewItem SelectTreeViewItem(ItemsControl treeViewControl, object itemToSelect)
        {
            var treeViewItem = treeViewControl.ItemContainerGenerator.ContainerFromItem(itemToSelect) as TreeViewItem;
            if (treeViewItem != null)
            {
                return treeViewItem;
            }

            foreach (var treeItem in treeViewControl.Items)
            {
                var item = treeViewControl.ItemContainerGenerator.ContainerFromItem(treeItem) as TreeViewItem;
                if (item != null)
                {
                    treeViewItem = this.SelectTreeViewItem(item, itemToSelect);
                    if (treeViewItem != null)
                    {
                        return treeViewItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Toggles the search panel between visible and collapsed.
        /// </summary>
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            this.SearchGrid.Visibility = this.SearchGrid.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Hides the search panel. The search data is not cleared here.
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            this.SearchGrid.Visibility = Visibility.Collapsed;
        }
    }
}
