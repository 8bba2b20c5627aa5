/*
 * Lets the user pick a user from a searchable list, driven by a SelectUserViewModel that the
 * control creates and sets as its own DataContext. Assigning ControlStatus through the CLR
 * property drives the control. Show copies the filter values and the current SelectedUser into the
 * view model and runs a search. Ok writes the list's selected item back into SelectedUser, and
 * every other status hides the layout. When a search result arrives while showing, a zero count
 * with no search text switches the status to NotFound. Double-clicking a row and the OK button
 * both confirm the choice.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization;

namespace Ascom.Unite.Presentation.SystemSetup.Controls
{
    /// <summary>
    /// Interaction logic for SelectUserUserControl.xaml
    /// </summary>
    public partial class SelectUserUserControl : UserControl
    {
        /// <summary>
        /// Copied into the view model's PagingCategoryModuleId only when ControlStatus is set to
        /// Show; changing it afterwards does not affect a search already started.
        /// </summary>
        public static readonly DependencyProperty CategoryFilterIdProperty = DependencyProperty.Register(
            nameof(CategoryFilterId),
            typeof(int),
            typeof(SelectUserUserControl),
            new PropertyMetadata(0));

        public static readonly DependencyProperty MessageCapableMainDeviceProperty = DependencyProperty.Register(
            nameof(MessageCapableMainDevice),
            typeof(bool),
            typeof(SelectUserUserControl),
            new PropertyMetadata(false));

        public static readonly DependencyProperty MulticastCapableMainDeviceProperty = DependencyProperty.Register(
            nameof(MulticastCapableMainDevice),
            typeof(bool),
            typeof(SelectUserUserControl),
            new PropertyMetadata(false));

        public static readonly DependencyProperty SelectedUserProperty = DependencyProperty.Register(
            "SelectedUser",
            typeof(UserModel),
            typeof(SelectUserUserControl),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ControlStatusProperty = DependencyProperty.Register(
            nameof(ControlStatus),
            typeof(ControlStatusEnum),
            typeof(SelectUserUserControl),
            new PropertyMetadata(ControlStatusEnum.Unknown));

        public SelectUserUserControl()
        {
            this.InitializeComponent();
            // DataContext is replaced here, so any DataContext inherited from a parent does not
            // reach this control's bindings.
            this.ViewModel = new SelectUserViewModel();

            // Passing true for handledEventsToo lets double-clicks reach the handler even when the
            // list marks the mouse-down as handled.
            this.ListUsers.AddHandler(
                MouseLeftButtonDownEvent,
                new MouseButtonEventHandler(this.ListUsersMouseLeftButtonDown),
                true);

            // The control stays hidden until a Show status is assigned.
            this.LayoutRoot.Visibility = Visibility.Hidden;

            this.ViewModel.PropertyChanged += this.ViewModelPropertyChanged;
        }

        public SelectUserViewModel ViewModel
        {
            get => this.DataContext as SelectUserViewModel;
            set => this.DataContext = value;
        }

        public int CategoryFilterId
        {
            get => (int)this.GetValue(CategoryFilterIdProperty);
            set => this.SetValue(CategoryFilterIdProperty, value);
        }

        public bool MessageCapableMainDevice
        {
            get => (bool)this.GetValue(MessageCapableMainDeviceProperty);
            set => this.SetValue(MessageCapableMainDeviceProperty, value);
        }

        public bool MulticastCapableMainDevice
        {
            get => (bool)this.GetValue(MulticastCapableMainDeviceProperty);
            set => this.SetValue(MulticastCapableMainDeviceProperty, value);
        }

        public UserModel SelectedUser
        {
            get => (UserModel)this.GetValue(SelectedUserProperty);
            set => this.SetValue(SelectedUserProperty, value);
        }

        /// <summary>
        /// The side effects are in the CLR setter, so they run only when code assigns
        /// ControlStatus; a binding or a direct SetValue on ControlStatusProperty changes the value
        /// without showing, searching or hiding.
        /// </summary>
        public ControlStatusEnum ControlStatus
        {
            get => (ControlStatusEnum)this.GetValue(ControlStatusProperty);
            set
            {
                switch (value)
                {
                    case ControlStatusEnum.Unknown:
                        this.LayoutRoot.Visibility = Visibility.Hidden;
                        break;
                    case ControlStatusEnum.Show:
                        {
                            this.LayoutRoot.Visibility = Visibility.Visible;
                            this.ViewModel.PagingCategoryModuleId = this.CategoryFilterId;
                            this.ViewModel.MessageCapableMainDevice = this.MessageCapableMainDevice;
                            this.ViewModel.MulticastCapableMainDevice = this.MulticastCapableMainDevice;
                            this.ViewModel.CurrentUser = this.SelectedUser;
                            this.ViewModel.SearchCommand.Execute();
                            break;
                        }
                    case ControlStatusEnum.Ok:
                        // The OK button path returns before reaching here when nothing is
                        // selected; the double-click path relies on ChooseUserCommand.CanExecute
                        // instead.
                        this.SelectedUser = (UserModel)this.ListUsers.SelectedItem;
                        this.LayoutRoot.Visibility = Visibility.Hidden;
                        break;
                    case ControlStatusEnum.Cancel:
                        this.LayoutRoot.Visibility = Visibility.Hidden;
                        break;
                    case ControlStatusEnum.NotFound:
                        this.LayoutRoot.Visibility = Visibility.Hidden;
                        break;
                }

                // The value is stored after the switch, so while the Show branch runs,
                // ControlStatus still reads the previous status.
                this.SetValue(ControlStatusProperty, value);
            }
        }

        private void ListUsersMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2
                && this.ViewModel.ChooseUserCommand.CanExecute())
            {
                this.ControlStatus = ControlStatusEnum.Ok;
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // Each selection change copies the grid's count of selected rows into the view
                // model.
                this.ViewModel.SelectedCount = dataGrid.SelectedItems.Count;
            }
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Clearing the check keeps the radio button from staying checked after it is used as
            // an OK button.
            if (sender is RadioButton button)
            {
                button.IsChecked = false;
            }

            if (this.ListUsers.SelectedItem == null)
            {
                return;
            }

            this.ControlStatus = ControlStatusEnum.Ok;
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.ViewModel.SearchState))
            {
                if (this.ControlStatus == ControlStatusEnum.Show)
                {
                    // A zero count with no search text means there are no users at all, so the
                    // control reports NotFound; a zero count with search text keeps the list
                    // visible so the user can change the text.
                    if (this.ViewModel.SearchState.TotalCount == 0 && string.IsNullOrEmpty(this.ViewModel.SearchText))
                    {
                        this.ControlStatus = ControlStatusEnum.NotFound;
                    }
                    else
                    {
                        this.LayoutRoot.Visibility = Visibility.Visible;
                    }
                }
            }
        }
    }
}
