/*
 * Code-behind for the response team configuration control. A double-click on the disciplines grid
 * runs the view model's edit discipline command when that command can execute.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Users.Views.MessagingGroupsViews
{
    /// <summary>
    /// Interaction logic for ResponseTeamConfiguration.xaml
    /// </summary>
    public partial class ResponseTeamConfiguration : UserControl
    {
        public ResponseTeamConfiguration()
        {
            InitializeComponent();
        }

        private void ListDisciplinesDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // If the DataContext is not this view model, the null-conditional and the == true
            // comparison make the double-click do nothing.
            var viewModel = DataContext as ViewModels.ResponseTeam.ResponseTeamConfigurationViewModel;

            if (e.Source != null)
            {
                if (viewModel?.EditDisciplineCommand.CanExecute() == true)
                {
                    viewModel.EditDisciplineCommand.Execute();
                }
            }
        }
    }
}
