/*
 * Dialog content for adding many user roles at once from a multi-line text box, filled by typing
 * or by loading a text file. The whole text goes to the view model's DoAddManyCommand as one
 * string. CanExecuteChanged is raised whenever the text may have changed, so the command's enabled
 * state is re-evaluated. Escape, the close button and a successful Ctrl+Enter each close the
 * hosting window, found as the active application window.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserRoles
{
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Win32;

    using Ascom.Unite.Presentation.Users.ViewModels.UserRoles;

    /// <summary>
    /// Interaction logic for UserRolesImport.xaml
    /// </summary>
    public partial class UserRolesAddMany
    {
        public UserRolesAddMany()
        {
            InitializeComponent();
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                SystemCommands.CloseWindow(GetActiveWindow());
        }
        
        static Window GetActiveWindow()
        {
            // Returns null when no window is active; SingleOrDefault throws if more than one
            // reports IsActive.
            return Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);
        }

        private void UserRoleList_Loaded(object sender, RoutedEventArgs e)
        {
            // Focusing on load lets the user start typing roles straight away.
            UserRoleList.Focus();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SystemCommands.CloseWindow(GetActiveWindow());
        }

        private void ReadFromFile_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog
            {
                DereferenceLinks = true,
                Title = "Select a text file to read",
                Filter = "Text Files (.txt)|*.txt|All Files (*.*)|*.*",
                FilterIndex = 1,
                Multiselect = false,
                InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
            };
            // Owned by the active window, so the file dialog stays in front of the add-many
            // dialog.
            var browseResult = dlg.ShowDialog(GetActiveWindow());

            if (browseResult == true)
            {
                // Replaces any typed text with the whole file content, leaving the split into
                // roles to the command.
                UserRoleList.Text = File.ReadAllText(dlg.FileName);
                Watermark.UpdateLayout();
                AddButton.Focus();
                (DataContext as UserRolesViewModel)?.DoAddManyCommand.RaiseCanExecuteChanged();
            }
        }

        private void UserRoleList_KeyDown(object sender, KeyEventArgs e)
        {
            (DataContext as UserRolesViewModel)?.DoAddManyCommand.RaiseCanExecuteChanged();
            // Requires Ctrl alone (Ctrl+Shift fails the equality) and non-empty text; the command
            // runs before the window closes.
            if (e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.Control && UserRoleList.Text.Length > 0)
            {
                (DataContext as UserRolesViewModel)?.DoAddManyCommand.Execute(UserRoleList.Text);
                SystemCommands.CloseWindow(GetActiveWindow());
            }
        }
    }
}
