/*
 * Settings widget that, when asked to navigate, loads the work-shift settings shell view into the
 * system setup content region. MEF exports one shared instance and passes the event aggregator and
 * region manager to the base class.
 */
using System;
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.ViewModels;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WorkShiftSettingsWidgetViewModel : ApplicationSettingsWidgetViewModel
    {
        #region Constructors

        [ImportingConstructor]
        public WorkShiftSettingsWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
            : base(eventAggregator, regionManager)
        {
        }

        #endregion

        #region Overrides

        public override void Navigate(Action<NavigationResult> callback)
        {
            // The callback receives the result of this region navigation.
            Navigate("SystemSetupContentRegion", new Uri("WorkShiftSettingsShell", UriKind.Relative), callback);
        }

        #endregion
    }
}
