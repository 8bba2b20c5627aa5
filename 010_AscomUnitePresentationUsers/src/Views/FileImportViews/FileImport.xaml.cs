/*
 * Code-behind for the file import view, created once and shared wherever it is imported. The
 * injected view model becomes the DataContext, and every selection change in the list of sync
 * users is copied into the view model's collection before its delete command re-evaluates.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.Presentation.SystemSetup.Models;
using MessageBox = System.Windows.MessageBox;

namespace Ascom.Unite.Presentation.Users.Views.FileImportViews
{
    /// <summary>
    /// Interaction logic for fileImport.xaml
    /// </summary>
    [ViewExport("FileImport")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class FileImport
    {
        public FileImport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The injected view model is stored only as the DataContext, so the getter returns null
        /// whenever the DataContext holds something else.
        /// </summary>
        [Import]
        public ViewModels.FileImportViewModel ViewModel
        {
            get => DataContext as ViewModels.FileImportViewModel;
            set => DataContext = value;
        }
        
        private void ListSyncAdUsers_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            
            // Clearing and re-adding the whole current selection keeps the view model's collection
            // an exact copy of the list, instead of applying the event's added and removed items.
            ViewModel.SelectedSyncActiveDirectoryUsers.Clear();
            foreach (var item in ListSyncAdUsers.SelectedItems)
            {
                ViewModel.SelectedSyncActiveDirectoryUsers.Add((SyncActiveDirectoryUserUiModel) item);
            }

            // The command's enabled state is queried again because the selection it may depend on
            // has just changed.
            ViewModel.DeleteSyncUserCommand.RaiseCanExecuteChanged();
        }
    }
}
