/*
 * Keeps, in their input order, the categories whose service the device type lists, and returns
 * them in a new observable collection.
 */
namespace Ascom.Unite.Presentation.SystemSetup
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Filters categories by the services a device type supports.
    /// </summary>
    public static class CategoryModelExtensions
    {
        public static ObservableCollection<CategoryModel> FilterByDeviceType(this IEnumerable<CategoryModel> categories, DeviceTypeModel deviceType)
        {
            // A null device type or a null service list gives an empty list, so every category is
            // filtered out.
            var services = deviceType?.Services ?? new List<string>();
            return new ObservableCollection<CategoryModel>(categories.Where(category => services.Contains(category.Service)));
        }
    }
}
