using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Query for getting module categories with device count.
    /// </summary>
    [DataContract]
    public class CategoryWithDeviceCountQuery : CategoryQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryWithDeviceCountQuery"/> class.
        /// </summary>
        /// <param name="id">Optional identifier of the category.</param>
        /// <param name="moduleCategoryId">Optional moduleCategory identifier of the category.</param>
        /// <param name="ip">Optional ip-address for the devices in the category.</param>
        /// <param name="service">Optional service for the devices in the category.</param>
        /// <param name="extension">Optional extension for the devices in the category.</param>
        /// <param name="name">Optional name identifier of the category.</param>
        /// <param name="broadcast">Optional indicator if  broadcast is enabled for devices belonging to the category.</param>
        /// <param name="multicast">Optional indicator if  multicast is enabled for devices belonging to the category.</param>
        /// <param name="moduleId">Identifier for module that devices belonging to the category should use.</param>
        // ReSharper disable once TooManyDependencies
        public CategoryWithDeviceCountQuery(
            int? id = null,
            int? moduleCategoryId = null,
            string ip = null,
            string service = null,
            string extension = null,
            string name = null,
            bool? broadcast = null,
            bool? multicast = null,
            int? moduleId = null)
            : base(id, moduleCategoryId, ip, service, extension, name, broadcast, multicast, moduleId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryWithDeviceCountQuery"/> class.
        /// </summary>
        public CategoryWithDeviceCountQuery()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryWithDeviceCountQuery"/> class.
        /// </summary>
        /// <param name="ids">Optional identifier of the category.</param>
        /// <param name="moduleCategoryIds">Optional moduleCategory identifier of the category.</param>
        /// <param name="ips">Optional ip-address for the devices in the category.</param>
        /// <param name="services">Optional service for the devices in the category.</param>
        /// <param name="extensions">Optional extension for the devices in the category.</param>
        /// <param name="names">Optional name identifier of the category.</param>
        /// <param name="broadcast">Optional indicator if  broadcast is enabled for devices belonging to the category.</param>
        /// <param name="multicast">Optional indicator if  multicast is enabled for devices belonging to the category.</param>
        /// <param name="moduleIds">Identifier for module that devices belonging to the category should use.</param>
        // ReSharper disable once TooManyDependencies
        public CategoryWithDeviceCountQuery(
            IEnumerable<int> ids = null,
            IEnumerable<int> moduleCategoryIds = null,
            IEnumerable<string> ips = null,
            IEnumerable<string> services = null,
            IEnumerable<string> extensions = null,
            IEnumerable<string> names = null,
            bool? broadcast = null,
            bool? multicast = null,
            IEnumerable<int> moduleIds = null)
            : base(ids, moduleCategoryIds, ips, services, extensions, names, broadcast, multicast, moduleIds)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryWithDeviceCountQuery"/> class.
        /// </summary>
        /// <param name="filters">One or more filters to filter on.</param>
        public CategoryWithDeviceCountQuery(params CategoryFilter[] filters)
            : base(filters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryWithDeviceCountQuery"/> class.
        /// </summary>
        /// <param name="ids">Category identifier.</param>
        public CategoryWithDeviceCountQuery(params int[] ids)
            : base(ids)
        {
        }
    }
}
