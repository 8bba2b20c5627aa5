/*
 * A shared settings widget whose navigation opens the UniteMessagingSettingsShell view in the
 * SystemSetupContentRegion, passing the caller's callback through to the base navigation together
 * with the region name and relative Uri.
 */
using System;
using System.ComponentModel.Composition;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UniteMessagingSettingsWidgetViewModel : Presentation.ViewModels.ApplicationSettingsWidgetViewModel
    {
        [ImportingConstructor]
        public UniteMessagingSettingsWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
            : base(eventAggregator, regionManager)
        {
        }

        public override void Navigate(Action<NavigationResult> callback)
        {
            Navigate("SystemSetupContentRegion", new Uri("UniteMessagingSettingsShell", UriKind.Relative), callback);
        }
    }
}
