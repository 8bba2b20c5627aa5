/*
 * Prism region queries and navigation hooks. They check whether a view of a given type or export
 * name is active in a named region, and they subscribe a callback to navigation in a named region,
 * including regions added later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Common.Extensions;

public static class RegionManagerExtensions
{
    /// <summary>
    /// Returns false instead of throwing for a null manager, a null region collection, no regions,
    /// a null name or no matching region. The view's type must equal T exactly.
    /// </summary>
    public static bool TabIsActive<T>(this IRegionManager regionManager, string regionName)
    {
        if (regionManager is {Regions: { }} && regionManager.Regions.Any() && regionName is { })
        {
            var region = regionManager.Regions.FirstOrDefault(x =>
                !string.IsNullOrEmpty(x.Name) && x.Name.Equals(regionName));

            if (region is {ActiveViews: { }})
            {
                return region.ActiveViews.Any(x => x.GetType() == typeof(T));
            }
        }

        return false;
    }
    
    public static bool GetIsViewActive(this IRegionManager regionManager, string viewName, string regionName)
    {
        // Views are matched by the ContractName of a ViewExportAttribute on their type, not by
        // type; regionManager must not be null.
        return regionManager.Regions.ContainsRegionWithName(regionName) && regionManager.Regions[regionName]
            .ActiveViews.Any(view => Attribute.GetCustomAttributes(view.GetType()).Any(attribute =>
                attribute is ViewExportAttribute exportAttribute &&
                exportAttribute.ContractName == viewName));
    }
    
    public static void RegisterNavigatedCallback(this IRegionManager regionManager, string regionName, Action<string> callback)
    {
        RegisterNavigatedCallback(regionManager.Regions, regionName, callback);
        // Regions added after this call get the same hook; a null NewItems is treated as no new
        // regions.
        regionManager.Regions.CollectionChanged += (_, args) =>
        {
            RegisterNavigatedCallback(args.NewItems?.Cast<IRegion>() ?? Enumerable.Empty<IRegion>(), regionName, callback);
        };
    }
    
    private static void RegisterNavigatedCallback(IEnumerable<IRegion> regions, string regionName, Action<string> callback)
    {
        foreach (var region in regions.Where(region => region.Name == regionName))
        {
            region.NavigationService.Navigated += (_, args) => callback(args.Uri.ToString());
        }
    }
}
