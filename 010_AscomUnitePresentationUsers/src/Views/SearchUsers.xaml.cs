using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Users.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Users.Views
{
    /// <summary>
    /// The view inspects and manages the list of all users.
    /// You can search users by various fields or long text.
    /// Selecting a single user in the list allows editing and deleting.
    /// </summary>
    [ViewExport("SearchUsers")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SearchUsers : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Creates a new instance of <see cref="SearchUsers" />
        /// </summary>
        public SearchUsers()
        {
            InitializeComponent();
            // The handler is registered with handledEventsToo set to true, because the list marks
            // the mouse-down as handled for row selection and a plain event subscription would
            // never see the double click.
            listUsers.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ListUsersMouseLeftButtonDown), true);
        }

        /// <summary>
        /// Interface to the view-specific data and action interface.
        /// This is handled by the <see cref="SearchUsersViewModel"/>
        /// </summary>
        [Import]
        public SearchUsersViewModel ViewModel
        {
            get { return DataContext as SearchUsersViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Levels the playing field for MEF-handled member imports.
        /// </summary>
        public void OnImportsSatisfied() { }

        private void ListUsersMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click opens the editor, and only while the command allows it, such as
            // when exactly one user is selected.
            if (e.ClickCount == 2 && ViewModel.EditUserCommand.CanExecute())
            {
                ViewModel.EditUserCommand.Execute();
            }
        }

        private void DeleteButtonClick(object sender, RoutedEventArgs e)
        {
            var listOfSelectedItems = listUsers.SelectedItems.Cast<UserModel>().ToList();
            // This branch covers zero selected items as well, and Single throws when the list is
            // empty, so the button must stay disabled without a selection.
            if (listOfSelectedItems.Count() <= 1)
            {
                var user = listOfSelectedItems.Single();
                ViewModel.DeleteCommand.Execute(user);
            }
            else
            {
                // Two or more selected users go to the bulk command as a list.
                ViewModel.DeleteAllCommand.Execute(listOfSelectedItems.ToList());
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid grid)
                ViewModel.SelectedItems = grid.SelectedItems.Cast<UserModel>().ToList();
        }

        private void ResearchButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.NeedsResearch = false;
        }
    }
}
