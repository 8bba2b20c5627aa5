/*
 * Maps each device menu index to a view URI that is navigated into the shared content region; only
 * the first entry also shows the device type list region. Site selections come from the event
 * aggregator, and one that arrives before the first menu selection sets a pending flag, which
 * MenuSelectionChanged clears by replaying the stored site.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeviceNavigationViewModel : NavigationViewModel
    {
        private const string DeviceRegionContent = "DeviceContentRegion";
        private const string DeviceAddressUrl = "DeviceAddress";
        private const string DeviceTypeWithCategoriesUrl = "DeviceTypeWithCategories";
        private const string DeviceTypesListRegion = "DeviceTypesListRegion";
        private const string DeviceTypesListUrl = "DeviceTypesList";
        private const string RtlsBadges = "RtlsBadges";
        private const string SimCardInformations = "SimCardInformations";
        private const string MigrateNumbers = "MigrateNumbers";
        
        private bool hasRtlsIntegrationOrBadges;
        private SiteModel selectedSite;
        /// <summary>
        /// Stays false until the first menu selection and is never reset, so only site selections
        /// before then set needsSiteRefresh.
        /// </summary>
        private bool isNavigatedTo;
        private bool needsSiteRefresh;

        [ImportingConstructor]
        public DeviceNavigationViewModel(IEventAggregator eventAggregator, 
            IRegionManager regionManager, 
            LastSiteSelectedEvent lastSiteSelectedEvent):base(eventAggregator, regionManager)
        {
            // Subscribing and then replaying the stored payload means a site chosen before this
            // shared instance was created is still recorded.
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);
            SiteSelected(lastSiteSelectedEvent.Payload);
        }

        private void SiteSelected(SiteModel site)
        {
            selectedSite = site;
            if (site != null && !isNavigatedTo)
            {
                needsSiteRefresh = true;
                return;
            }
          
        }

        public string ResourceString => string.Empty;

        public bool HasRtlsIntegrationOrBadges => true;

        internal void MenuSelectionChanged(int selectedIndex)
        {
            // This is set before the replay below, so the replayed SiteSelected only reassigns
            // selectedSite and cannot set the flag again.
            isNavigatedTo = true;
            if (needsSiteRefresh)
            {
                needsSiteRefresh = false;
                SiteSelected(selectedSite);
            }

            // Indices outside 0 to 4 match no case, so nothing is navigated and the list
            // visibility stays as it was.
            switch (selectedIndex)
            {
                // Only this entry shows the device type list and fills both regions; entries 1 to
                // 4 navigate the content region first and then collapse the list.
                case 0: SetDeviceTypeListVisibility(Visibility.Visible);
                    Navigate(DeviceRegionContent, new Uri(DeviceTypeWithCategoriesUrl, UriKind.Relative));
                    Navigate(DeviceTypesListRegion, new Uri(DeviceTypesListUrl, UriKind.Relative));
                    break;
                case 1: Navigate(DeviceRegionContent, new Uri(DeviceAddressUrl, UriKind.Relative));
                    SetDeviceTypeListVisibility(Visibility.Collapsed);
                    break;
                case 2: Navigate(DeviceRegionContent, new Uri(SimCardInformations, UriKind.Relative));
                    SetDeviceTypeListVisibility(Visibility.Collapsed);
                    break;
                case 3: Navigate(DeviceRegionContent, new Uri(RtlsBadges, UriKind.Relative));
                    SetDeviceTypeListVisibility(Visibility.Collapsed);
                    break;
                case 4: Navigate(DeviceRegionContent, new Uri(MigrateNumbers, UriKind.Relative));
                    SetDeviceTypeListVisibility(Visibility.Collapsed);
                    break;
            }
        }

        private void SetDeviceTypeListVisibility(Visibility visibility)
        {
            // The region is looked up by name, so the call does nothing if it is not registered.
            var region = RegionManager.Regions.FirstOrDefault(r => r.Name == DeviceTypesListRegion);
            if (region != null)
            {
                // ToList iterates over a snapshot of the views; views that are not Controls are
                // skipped.
                foreach (var view in region.Views.ToList())
                {
                    if (view is System.Windows.Controls.Control control)
                    {
                        control.Visibility = visibility;
                    }
                }
            }
        }
    }
}
