using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views
{
    /// <summary>
    /// Entry of the work shift settings in the admin tool's application list; the list reads the
    /// header from the TextBlock content and navigates through the view model.
    /// </summary>
    [ViewExport(RegionName = "ApplicationSettingsWidgetRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class WorkShiftSettingsWidget : UserControl
    {
        public WorkShiftSettingsWidget()
        {
            InitializeComponent();
            HeaderText.Text = LocalizationResource.WorkShift_Settings_Widget_Title;
        }

        [Import]
        public WorkShiftSettingsWidgetViewModel ViewModel
        {
            get => DataContext as WorkShiftSettingsWidgetViewModel;
            set => DataContext = value;
        }
    }
}
