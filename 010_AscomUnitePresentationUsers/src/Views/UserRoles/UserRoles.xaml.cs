/*
 * Code-behind for the user role editor, which has a name text box, a roles data grid and several
 * buttons. The key handlers run the view model's add or update command depending on its IsEditing
 * flag, and Escape or a double-click switches that flag. Focus then moves so the next action can
 * follow by keyboard: back to the text box after an add, and to the grid after an update, cancel
 * or delete. The add-many button opens a dialog that shares this DataContext, and the text box is
 * refocused when that dialog closes.
 */
using System.ComponentModel.Composition;

namespace Ascom.Unite.Presentation.Users.Views.UserRoles
{
    using ViewModels;
    using Ascom.Unite.Presentation.Users.ViewModels.UserRoles;

    [ViewExport("UserRoles")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class UserRoles
    {
        [Import]
        public UserRolesViewModel ViewModel
        {
            get { return DataContext as UserRolesViewModel; }
            set
            {
                DataContext = value;
            }
        }

        public UserRoles()
        {
            InitializeComponent();
        }

        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Editing mode updates the selected role and returns focus to the grid; otherwise
                // a new role is added and focus stays in the name box for the next entry.
                if (ViewModel.IsEditing)
                {
                    if (ViewModel.UpdateUserRoleCommand.CanExecute())
                    {
                        ViewModel.UpdateUserRoleCommand.Execute();
                        UserRolesDataGrid.Focus();
                    }
                }
                else
                {
                    if (ViewModel.AddUserRoleCommand.CanExecute())
                    {
                        ViewModel.AddUserRoleCommand.Execute();
                        textboxName.Focus();
                    }
                }
            }
            // Escape leaves edit mode without running any command.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
               ViewModel.IsEditing = false; 
            }
        }

        private void ButtonAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focus moves to the name box only when adding is currently allowed.
            if (ViewModel.AddUserRoleCommand.CanExecute())
            {
                textboxName.Focus();
            }
        }

        private void ButtonEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            textboxName.Focus();
        }

        private void ButtonUpdate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ViewModel.UpdateUserRoleCommand.CanExecute())
            {
                UserRolesDataGrid.Focus();
            }
        }

        private void ButtonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UserRolesDataGrid.Focus();
        }

        private void ButtonDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UserRolesDataGrid.Focus();
        }     

        private void UserRolesDataGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Edit mode starts only when a role is selected, so a double-click on an empty grid
            // does nothing.
            if (e.Source != null && ViewModel.SelectedUserRole != null)
                ViewModel.IsEditing = true;
        }

        private void LayoutRoot_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Handles Escape from anywhere in the layout, not only from the name text box.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                if (ViewModel.IsEditing)
                {
                    ViewModel.IsEditing = false;
                }
            }
        }
        
        private void ButtonAddMany_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog shares this DataContext, so its add-many command acts on the same view
            // model and role list.
            var importControl = new UserRolesAddMany
            {
                DataContext = DataContext,
            };

            CommonDialogHelpers.ShowDialog(importControl,
                "Add many user roles",
                System.Windows.ResizeMode.NoResize,
                System.Windows.SizeToContent.WidthAndHeight,
                AddManyClosed);
        }

        /// <summary>
        /// Passed to ShowDialog as the close callback.
        /// </summary>
        private void AddManyClosed()
        {
            textboxName.Focus();
        }
    }
}
