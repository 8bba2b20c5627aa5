/*
 * Settings widget exported into the application settings widget region as one shared MEF instance,
 * and marked claims-aware with the given claim type and value. The constructor fills the header
 * title from the module's localization resources, and MEF then supplies the view model as
 * DataContext.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using System.Resources;
using System.Windows.Controls;
using Ascom.Unite.EventView.Presentation.Module.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.EventView.Presentation.Module.Views
{
    [ViewExport(RegionName = "ApplicationSettingsWidgetRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ClaimsAware(claimType: "http://ascom.com/unite/claims/settingswidget", claimValue: "UniteViewSettingsWidget")]
    public partial class EventViewSettingsWidget : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewSettingsWidget"/> class.
        /// </summary>
        public EventViewSettingsWidget()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent, because HeaderText is created by the
            // markup. The text is looked up by key in the module's LocalizationResource for the
            // current UI culture.
            this.HeaderText.Text = new ResourceManager("Ascom.Unite.EventView.Presentation.Module.Resources.LocalizationResource", Assembly.GetExecutingAssembly()).GetString("UniteView_Settings_Widget_Title");
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// MEF sets this import after the constructor has run, so the DataContext is not yet set
        /// while the constructor executes.
        /// </summary>
        [Import]
        public EventViewSettingsWidgetViewModel ViewModel
        {
            get => this.DataContext as EventViewSettingsWidgetViewModel;
            set => this.DataContext = value;
        }

        #endregion
    }
}
