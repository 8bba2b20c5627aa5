namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    using System.ComponentModel.Composition;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels;

    /// <summary>
    /// The "ADInformation" navigation target.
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
    }
}
