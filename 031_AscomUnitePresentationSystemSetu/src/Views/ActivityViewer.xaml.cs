namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    using Ascom.Unite.Presentation.SystemSetup.ViewModels;

    /// <summary>
    /// Activity viewer of the platform server, shown on the infrastructure page.
    /// </summary>
    public partial class ActivityViewer
    {
        public ActivityViewer(ActivityViewerViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
