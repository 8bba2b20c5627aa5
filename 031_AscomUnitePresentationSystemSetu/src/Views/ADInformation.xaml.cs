namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows.Controls;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels;

    /// <summary>
    /// The synchronised directory users of the selected active directory (ModuleInformationRegion).
    /// </summary>
    [ViewExport("ADInformation")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ADInformation
    {
        public ADInformation()
        {
            InitializeComponent();
        }

        [Import]
        public ActiveDirectoryViewModel ViewModel
        {
            get => DataContext as ActiveDirectoryViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// The rows selected in the grid are the users that add and delete act on.
        /// </summary>
        private void OnSyncUsersSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedSyncActiveDirectoryUsers = ((DataGrid)sender).SelectedItems.OfType<SyncActiveDirectoryUserUiModel>().ToList();
            ViewModel.AddToUniteAdminCommand.RaiseCanExecuteChanged();
            ViewModel.DeleteSyncUserCommand.RaiseCanExecuteChanged();
        }
    }
}
