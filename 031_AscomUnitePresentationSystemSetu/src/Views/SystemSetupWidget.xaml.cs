/*
 * Sets up a shared widget view tagged for the application widget region, with claim and license
 * attributes. The imported view model becomes its DataContext, and focus state is read and written
 * through the embedded widget control's IsFocused flag.
 */
using System.ComponentModel.Composition;

using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    [ViewSortHint("9999")]
    [ViewExport(RegionName = "ApplicationWidgetRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ClaimsAware("http://ascom.com/unite/claims/widget", "SystemSetup")]
    [LicenseAware("3E", "bEnableUniteAM", LicenseAwareAttribute.HasValue.EqualTo, 1)]
    public partial class SystemSetupWidget : IWidget
    {
        public SystemSetupWidget()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because the named widgetControl field is only
            // assigned during that call.
            widgetControl.Enable();
        }

        [Import]
        public SystemSetupWidgetViewModel ViewModel
        {
            // Returns null when DataContext holds no SystemSetupWidgetViewModel, because the `as`
            // cast yields null instead of throwing.
            get { return DataContext as SystemSetupWidgetViewModel; }
            set { DataContext = value; }
        }

        public void SetFocus(bool state)
        {
            widgetControl.IsFocused = state;
        }

        public bool GetFocus()
        {
            return widgetControl.IsFocused;
        }

        public IEventAggregator EventAggregator { get; private set; }
    }
}
