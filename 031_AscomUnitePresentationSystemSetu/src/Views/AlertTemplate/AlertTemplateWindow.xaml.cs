/*
 * Dialog that builds an AlertTemplateWindowViewModel from a template (null when adding), a site,
 * an organization id and a license flag, and uses it as DataContext. Once the window has loaded,
 * it fills organizations and their locations.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Views.AlertTemplate
{
    using System.Windows;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;

    /// <summary>
    /// Dialog that adds (no model given) or edits an alert template of an organization.
    /// </summary>
    public partial class AlertTemplateWindow
    {
        /// <summary>
        /// Passing null as the model makes the view model start a new template.
        /// </summary>
        public AlertTemplateWindow(Window owner, SiteModel site, int organizationId, bool hasSiteLicense)
            : this(owner, null, site, organizationId, hasSiteLicense)
        {
        }

        public AlertTemplateWindow(Window owner, AlertTemplateViewModel model, SiteModel site, int organizationId, bool hasSiteLicense)
        {
            InitializeComponent();
            Owner = owner;
            // The callback hands the view model a way to set DialogResult; in WPF, setting it on a
            // window opened with ShowDialog closes that window.
            ViewModel = new AlertTemplateWindowViewModel(model, result => DialogResult = result, site, organizationId, hasSiteLicense);
            DataContext = ViewModel;
        }

        public AlertTemplateWindowViewModel ViewModel { get; }

        /// <summary>
        /// The handler is async void because it is an event handler; the load starts only after the
        /// window is shown.
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            await ViewModel.LoadOrganizationsAndTheirLocationsAsync();
        }
    }
}
