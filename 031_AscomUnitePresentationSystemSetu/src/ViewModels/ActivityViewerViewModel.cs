namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Prism.Mvvm;

    /// <summary>
    /// View model of the activity viewer for the selected site.
    /// </summary>
    public class ActivityViewerViewModel : BindableBase
    {
        public ActivityViewerViewModel(SiteModel site)
        {
            Site = site;
        }

        public SiteModel Site { get; }
    }
}
