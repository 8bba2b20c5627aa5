/*
 * Code-behind for a settings widget that is shown in the application settings widget region with
 * sort hint "110". It sets its header from a localized title and uses the imported widget view
 * model as its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Prism.Regions;
using Prism.Wpf;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    /// Interaction logic for UniteMessagingSettingsWidget.xaml
    /// </summary>
    [ViewExport(RegionName = "ApplicationSettingsWidgetRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewSortHint("110")]
    [InProcessModeAware(false)]
    public partial class UniteMessagingSettingsWidget : UserControl
    {
        public UniteMessagingSettingsWidget()
        {
            InitializeComponent();
            // The header text is set from the localization resource here in code rather than bound
            // in XAML.
            HeaderText.Text = LocalizationResource.UniteMessaging_Settings_Widget_Title;
        }

        [Import]
        public UniteMessagingSettingsWidgetViewModel ViewModel
        {
            get => DataContext as UniteMessagingSettingsWidgetViewModel;
            set => this.DataContext = value;
        }
    }
}
