/*
 * Code-behind for a view that edits a list of competence credentials through an imported view
 * model, kept as the control's DataContext. The key and click handlers read its IsEditing flag and
 * commands. Enter runs the update or add command, Escape ends editing, double-clicking a selected
 * row starts it, and the button handlers only move keyboard focus.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Users.ViewModels;

namespace Ascom.Unite.Presentation.Users.Views.CompetenceCredentials
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExport("CompetenceCredentials")]
    public partial class CompetenceCredentials : UserControl
    {
        public CompetenceCredentials()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Kept only as DataContext, so bindings and these handlers see the same object; the getter
        /// yields null if DataContext holds another type.
        /// </summary>
        [Import]
        public CompetenceCredentialsViewModel ViewModel
        {
            get => DataContext as CompetenceCredentialsViewModel;
            set => DataContext = value;
        }

        void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // While editing, Enter updates and returns focus to the grid; otherwise it adds and
            // keeps focus on the name box for the next entry. Nothing happens if the command
            // cannot execute.
            if (e.Key == Key.Return)
            {
                if (ViewModel.IsEditing)
                {
                    if (ViewModel.UpdateCompetenceCredentialCommand.CanExecute())
                    {
                        ViewModel.UpdateCompetenceCredentialCommand.Execute();
                        CompetenceCredentialsDataGrid.Focus();
                    }
                }
                else
                {
                    if (ViewModel.AddCompetenceCredentialCommand.CanExecute())
                    {
                        ViewModel.AddCompetenceCredentialCommand.Execute();
                        textboxName.Focus();
                    }
                }
            }

            // Escape leaves edit mode without running any command.
            if (e.Key == Key.Escape)
            {
                ViewModel.IsEditing = false;
            }
        }

        /// <summary>
        /// These click handlers run no command themselves; here focus moves only when adding is
        /// possible.
        /// </summary>
        private void ButtonAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ViewModel.AddCompetenceCredentialCommand.CanExecute())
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
            if (ViewModel.UpdateCompetenceCredentialCommand.CanExecute())
            {
                CompetenceCredentialsDataGrid.Focus();
            }
        }

        private void ButtonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CompetenceCredentialsDataGrid.Focus();
        }

        private void ButtonDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CompetenceCredentialsDataGrid.Focus();
        }

        private void CompetenceCredentialsDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.Source != null)
            {
                // Editing starts only when a credential is selected.
                if (ViewModel.SelectedCompetenceCredential != null)
                {
                    ViewModel.IsEditing = true;
                }
            }
        }

        private void LayoutRoot_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ViewModel.IsEditing = false;
            }
        }

        private void ButtonExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CompetenceCredentialsDataGrid.Focus();
        }

        private void ButtonImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CompetenceCredentialsDataGrid.Focus();
        }
    }
}
