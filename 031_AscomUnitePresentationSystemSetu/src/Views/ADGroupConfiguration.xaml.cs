/*
 * View carrying the ViewExport name "ADGroupConfiguration"; with a Shared creation policy MEF
 * gives one instance per container, and the imported ActiveDirectoryViewModel is kept only as its
 * DataContext.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    using System.ComponentModel.Composition;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels;

    /// <summary>
    /// The "ADGroupConfiguration" navigation target.
    /// </summary>
    [ViewExport("ADGroupConfiguration")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ADGroupConfiguration
    {
        public ADGroupConfiguration()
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
