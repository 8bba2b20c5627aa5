/*
 * Code-behind for the left navigation view that connects a menu, three add popups (user, messaging
 * group, title) and the user and group filter controls to the imported UserNavigationViewModel.
 * The constructor subscribes to event-aggregator events that set the menu index or uncheck an add
 * toggle button after a successful add. The check handlers keep at most one add toggle checked.
 * Each popup's opened handler resets the view model's draft model and focuses its first field.
 * Each key-up handler closes on Escape, runs the add command on Enter and otherwise re-evaluates
 * the command. The clear-filter handlers find their filter controls inside the selected menu
 * item's template before clearing them and publishing one search change.
 */
using System.Collections;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.ViewModels;
using Prism.Events;
using Ascom.Unite.Presentation.Facades.Models;
using System.Linq;
using Ascom.Unite.Presentation.Controls.OrganizationTreeView;

namespace Ascom.Unite.Presentation.Users.Views
{
    /// <summary>
    /// This is a left hand navigation control, enabling selection between the various sections
    /// <see cref="UserCompetences.SearchGroups" /> and <see cref="SearchUsers" />.
    /// New users can be added directly here.
    /// </summary>
    [ViewExport(RegionName = "UserNavigationRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class UserNavigation : UserControl
    {
        /// <summary>
        /// The user filter controls live in the selected menu item's template and cannot be reached
        /// by field name, so they are cached here. They stay null until
        /// GetUserFilterControlsIfNecessary finds them.
        /// </summary>
        private OrganizationComboBoxTreeView filterOrgsNew;
        private MultiSelectionBox filterModules;
        private MultiSelectionBox filterDeviceType;

        /// <summary>
        /// Group filter controls are cached the same way, filled by
        /// GetGroupFilterControlsIfNecessary.
        /// </summary>
        private MultiSelectionBox filterGroupModules;
        private MultiSelectionBox filterSendKinds;

        /// <summary>
        /// Create a new instance of <see cref="UserNavigation" />
        /// </summary>
        [ImportingConstructor]
        public UserNavigation(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            // The chained assignment sets Show to false on all three popups, so none is open when
            // the view is created.
            addGroupPopup.Show = addUserPopup.Show = addTitlePopup.Show = false;
            eventAggregator.GetEvent<SetUserNavigationMenuEvent>().Subscribe(SetUserNavigationMenu);
            eventAggregator.GetEvent<AddedUserEvent>().Subscribe(OnUserAdded);
            eventAggregator.GetEvent<AddedMessagingGroupEvent>().Subscribe(OnMessagingGroupAdded);
            eventAggregator.GetEvent<AddedTitleEvent>().Subscribe(OnTitleAdded);
        }

        /// <summary>
        /// Interface to the view-specific data and action interface.
        /// This is handled by the <see cref="UserNavigationViewModel"/>
        /// </summary>
        [Import]
        public UserNavigationViewModel ViewModel
        {
            get { return DataContext as UserNavigationViewModel; }
            set { DataContext = value; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Updates the selection index in the menu.
        /// </summary>
        public void SetUserNavigationMenu(int selectedIndex)
        {
            // Only the index -1 switches the menu to single selection before the index is applied;
            // any other index leaves the current selection mode unchanged.
            if (selectedIndex == -1)
            {
                Menu.SelectionMode = SelectionMode.Single;
            }
            Menu.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Gets called when a new user was successfully added. Closes the popup.
        /// </summary>
        public void OnUserAdded(UserModel obj)
        {
            // The added user is not read; only the toggle state changes.
            addUserButton.IsChecked = false;
        }

        /// <summary>
        /// Gets called when a new user group was successfully added. Closes the popup.
        /// </summary>
        public void OnMessagingGroupAdded(MessagingGroupModel obj)
        {
            addGroupButton.IsChecked = false;
        }

        /// <summary>
        /// Gets called when a new title was successfully added. Closes the popup.
        /// </summary>
        public void OnTitleAdded(CompetenceTitleModel obj)
        {
            addTitleButton.IsChecked = false;
        }

        private void AddUserKeyUp(object sender, KeyEventArgs e)
        {
            // The event first goes to the control's own OnKeyUp before the keys are checked here.
            OnKeyUp(e);
            // Escape unchecks the toggle and returns at once, so the command is neither run nor
            // re-evaluated.
            if (e.Key == Key.Escape)
            {
                addUserButton.IsChecked = false;
                return;
            }

            // Enter runs the command only while the button is enabled. Any other key, or Enter on
            // a disabled button, raises CanExecuteChanged so the command state follows what is
            // typed.
            if (e.Key == Key.Enter && addUserButton.IsEnabled)
            {
                ViewModel.AddUserCommand.Execute();
            }
            else
            {
                ViewModel.AddUserCommand.RaiseCanExecuteChanged();
            }
        }

        private void AddUserButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, and only a true value unchecks the other two toggles; false
            // or null does nothing. For example, checking addUserButton while addGroupButton is
            // checked sets the group toggle to false. Its handler then sees false and stops, so
            // the change does not cascade.
            if (addUserButton.IsChecked.HasValue)
            {
                if (addUserButton.IsChecked.Value)
                {
                    addGroupButton.IsChecked = false;
                    addTitleButton.IsChecked = false;
                }
            }
        }

        private void AddGroupButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            if (addGroupButton.IsChecked.HasValue)
            {
                if (addGroupButton.IsChecked.Value)
                {
                    addUserButton.IsChecked = false;
                    addTitleButton.IsChecked = false;
                }
            }
        }

        private void AddTitleButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            if (addTitleButton.IsChecked.HasValue)
            {
                if (addTitleButton.IsChecked.Value)
                {
                    addUserButton.IsChecked = false;
                    addGroupButton.IsChecked = false;
                }
            }
        }

        private void AddUserPopupOpened(object sender, RoutedEventArgs e)
        {
            // The model is reset before focusing, so each opening starts with a fresh draft.
            ViewModel.ResetUserModel();
            textFirstname.Focus();
        }

        private void AddGroupPopupOpened(object sender, RoutedEventArgs e)
        {
            ViewModel.ResetMessagingGroupModel();
            // Each opening sets the send mode back to sequential.
            RadioSendSequential.IsChecked = true;
            textGroupName.Focus();
        }

        private void AddTitlePopupOpened(object sender, RoutedEventArgs e)
        {
            ViewModel.ResetTitleModel();
            textTitleName.Focus();
        }

        private void AddGroupKeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
            if (e.Key == Key.Escape)
            {
                addGroupButton.IsChecked = false;
                return;
            }

            if (e.Key == Key.Enter && addGroupButton.IsEnabled)
            {
                ViewModel.AddMessagingGroupCommand.Execute();
            }
            else
            {
                // Unlike the user and title popups, every non-Enter key here also clears the group
                // faults before the command is re-evaluated.
                ViewModel.ClearMessagingGroupFaults();
                ViewModel.AddMessagingGroupCommand.RaiseCanExecuteChanged();
            }
        }

        private void AddTitleKeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
            if (e.Key == Key.Escape)
            {
                addTitleButton.IsChecked = false;
                return;
            }

            if (e.Key == Key.Enter && addTitleButton.IsEnabled)
            {
                ViewModel.AddTitleCommand.Execute();
            }
            else
            {
                ViewModel.AddTitleCommand.RaiseCanExecuteChanged();
            }
        }

        private void MenuSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events with no added items, such as a pure deselection, are ignored, as are events
            // that arrive before the ViewModel is imported or the Menu exists.
            if (ViewModel != null && e.AddedItems.Count > 0 && Menu != null)
            {
                ViewModel.MenuSelectionChanged(Menu.SelectedIndex);
            }
        }

        /// <summary>
        /// The first Loaded selects item 0. Later Loaded events keep whatever is selected, because
        /// the flag is cleared after the first one.
        /// </summary>
        private bool justLoaded = true;
        private void MenuLoaded(object sender, RoutedEventArgs e)
        {
            if(justLoaded)
            {
                Menu.SelectedIndex = 0;
                justLoaded = false;
            }
        }

        private void PopupDialogOnOkClick(object sender, EventArguments.IsHandledEventArgs e)
        {
            // Every OK click from the popup dialogs is marked as handled.
            e.IsHandled = true;
        }

        private void RadioSendMulticastChecked(object sender, RoutedEventArgs e)
        {
            // Switching to multicast trims CallId and copies it into MulticastMessagingGroupNumber
            // only if it is shorter than 20 characters, parses as an invariant integer and is
            // positive. For example, " 42 " becomes "42" and is copied, while "0", "-5", "12a" or
            // a 20-digit value are not copied.
            ViewModel.MessagingGroupModel.SendKind = MessagingGroupSendKindModel.Multicast;
            ViewModel.MessagingGroupModel.CallId = ViewModel.MessagingGroupModel.CallId.Trim();
            if (ViewModel.MessagingGroupModel.CallId.Length < 20
                && decimal.TryParse(ViewModel.MessagingGroupModel.CallId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var number)
                && number > 0.0m)
            {
                ViewModel.MessagingGroupModel.MulticastMessagingGroupNumber = ViewModel.MessagingGroupModel.CallId;
            }
            ViewModel.AddMessagingGroupCommand.RaiseCanExecuteChanged();
        }

        private void RadioSendResponseTeamChecked(object sender, RoutedEventArgs e)
        {
            ViewModel.AddMessagingGroupCommand.RaiseCanExecuteChanged();
        }

        private void ClearFiltersButtonClick(object sender, RoutedEventArgs e)
        {
            // The flag stays set while the controls are cleared. It is reset before the single
            // search-changed publication.
            ViewModel.ClearingFilters = true;
            // If no menu item is selected or the lookup fails, the fields stay null and the
            // null-conditional calls below skip them.
            GetUserFilterControlsIfNecessary(Menu.SelectedItem as ListBoxItem);
            // The organization selection is replaced with an empty collection, not cleared in
            // place.
            filterOrgsNew?.InternalViewModel.UpdateSelectedOrganizations(new System.Collections.ObjectModel.ObservableCollection<OrganizationModel>());
            (filterModules?.SelectedItems as IList)?.Clear();
            (filterDeviceType?.SelectedItems as IList)?.Clear();
            ViewModel.ClearingFilters = false;
            ViewModel.PublishUserFilterSearchChanged();
        }

        private void GetUserFilterControlsIfNecessary(ListBoxItem selectedItem)
        {
            // The lookup runs only while filterOrgsNew is null. Once it is found, all three
            // controls stay cached. A failed lookup leaves the field null, so the lookup is tried
            // again next time.
            if (selectedItem != null && filterOrgsNew == null)
            {
                filterOrgsNew = (OrganizationComboBoxTreeView)selectedItem.Template.FindName("filterOrgsNew", selectedItem);
                filterModules = (MultiSelectionBox)selectedItem.Template.FindName("filterModules", selectedItem);
                filterDeviceType = (MultiSelectionBox)selectedItem.Template.FindName("filterDeviceType", selectedItem);
            }
        }

        private void ClearMessagingGroupFiltersButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearingFilters = true;
            // The group filters are looked up from the selected item just like the user filters.
            GetGroupFilterControlsIfNecessary(Menu.SelectedItem as ListBoxItem);
            (filterGroupModules?.SelectedItems as IList)?.Clear();
            (filterSendKinds?.SelectedItems as IList)?.Clear();
            ViewModel.ClearingFilters = false;
            ViewModel.PublishGroupFilterSearchChanged();
        }

        private void GetGroupFilterControlsIfNecessary(ListBoxItem selectedItem)
        {
            if (selectedItem != null && filterGroupModules == null)
            {
                // The lookup repeats only while filterGroupModules is null.
                filterGroupModules = (MultiSelectionBox)selectedItem.Template.FindName("filterGroupModules", selectedItem);
                filterSendKinds = (MultiSelectionBox)selectedItem.Template.FindName("filterSendKinds", selectedItem);
            }
        }

        private void OrganizationComboBoxTreeView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is OrganizationComboBoxTreeView filter)
            {
                // Only organizations of kind Department are passed on; any other kinds in the
                // selection are dropped, and the array may be empty.
                ViewModel.FilterOrganizations(filter.SelectedOrganizations.Where(org => org.Kind == OrganizationKindModel.Department).ToArray());
            }
        }

        private void AddGroupModuleComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A module change can change whether CallId is optional, so the view model refreshes
            // that first. CanExecute is then re-evaluated with the new state.
            ViewModel.RefreshGroupCallIdIsOptional();
            ViewModel.AddMessagingGroupCommand.RaiseCanExecuteChanged();
        }
        private void AddGroupOrganizationCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change of organization only re-evaluates whether the add-group command can run.
            ViewModel.AddMessagingGroupCommand.RaiseCanExecuteChanged();
        }
    }

}
