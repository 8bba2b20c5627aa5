namespace Ascom.Unite.Presentation.SystemSetup
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls;
    using Prism.Mef.Modularity;
    using Prism.Modularity;
    using Prism.Regions;

    /// <summary>
    /// System setup module. The views exported with a region name are put into that region as soon
    /// as the region exists; the views exported with a contract name are reached by navigation.
    /// </summary>
    [ModuleExport(typeof(SystemSetupModule))]
    public class SystemSetupModule : IModule
    {
        private readonly IRegionManager regionManager;
        private readonly IEnumerable<Lazy<Control, IViewRegionRegistration>> registeredViews;
        private List<Lazy<Control, IViewRegionRegistration>> ownViews = new List<Lazy<Control, IViewRegionRegistration>>();

        [ImportingConstructor]
        public SystemSetupModule(IRegionManager regionManager, [ImportMany] IEnumerable<Lazy<Control, IViewRegionRegistration>> registeredViews)
        {
            this.regionManager = regionManager;
            this.registeredViews = registeredViews;
        }

        public void Initialize()
        {
            var assembly = typeof(SystemSetupModule).Assembly;
            var regionNames = assembly.GetTypes()
                .SelectMany(type => type.GetCustomAttributes<ViewExportAttribute>())
                .Select(export => export.RegionName)
                .Where(name => !string.IsNullOrEmpty(name))
                .ToList();

            ownViews = registeredViews
                .Where(view => regionNames.Contains(view.Metadata.RegionName) && view.Value.GetType().Assembly == assembly)
                .ToList();

            regionManager.Regions.CollectionChanged += OnRegionsChanged;
            foreach (var region in regionManager.Regions.ToList())
            {
                AddViews(region);
            }
        }

        private void OnRegionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var region in e.NewItems?.OfType<IRegion>() ?? Enumerable.Empty<IRegion>())
            {
                AddViews(region);
            }
        }

        private void AddViews(IRegion region)
        {
            foreach (var view in ownViews.Where(view => view.Metadata.RegionName == region.Name))
            {
                if (!region.Views.Contains(view.Value))
                {
                    region.Add(view.Value);
                }
            }
        }
    }
}
