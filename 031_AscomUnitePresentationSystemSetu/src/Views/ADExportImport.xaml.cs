/*
 * View carrying the ViewExport name "ADExportImport"; with a Shared creation policy MEF gives one
 * instance per container, and the imported ActiveDirectoryViewModel is kept only as its
 * DataContext.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    using System.ComponentModel.Composition;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels;

    /// <summary>
    /// The "ADExportImport" navigation target.
    /// </summary>
    [ViewExport("ADExportImport")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ADExportImport
    {
        public ADExportImport()
        {
            InitializeComponent();
        }

        [Import]
        public ActiveDirectoryViewModel ViewModel
        {
            // The "as" cast returns null if DataContext holds anything other than an
            // ActiveDirectoryViewModel.
            get => DataContext as ActiveDirectoryViewModel;
            set => DataContext = value;
        }
    }
}
