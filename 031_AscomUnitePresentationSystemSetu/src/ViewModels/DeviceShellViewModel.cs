/*
 * Hosts the device section and forwards Prism navigation callbacks to the view model of the active
 * view in the device content region.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeviceShellViewModel: BindableBase, INavigationAware
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;

        [ImportingConstructor]
        public DeviceShellViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this instance for every navigation request.
            return true;
        }

        /// <summary>
        /// If there is no active view, the view is not a FrameworkElement, or its DataContext is
        /// not INavigationAware, the null-conditional chain makes this a no-op.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            ((regionManager.Regions["DeviceContentRegion"].ActiveViews.FirstOrDefault() as FrameworkElement)?.
                DataContext as INavigationAware)?.OnNavigatedFrom(navigationContext);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            ((regionManager.Regions["DeviceContentRegion"].ActiveViews.FirstOrDefault() as FrameworkElement)?.
                DataContext as INavigationAware)?.OnNavigatedTo(navigationContext);
        }
    }
}
