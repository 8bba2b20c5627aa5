using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Filter for filtering commands.
    /// </summary>
    [DataContract]
    public class CategoryFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryFilter"/> class.
        /// </summary>
        public CategoryFilter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryFilter"/> class.
        /// </summary>
        /// <param name="id">Optional category identifier.</param>
        /// <param name="moduleCategoryId">Optional moduleCategory identifier of the category.</param>
        /// <param name="ip">Optional ip-address for the devices in the category.</param>
        /// <param name="service">Optional service for the devices in the category.</param>
        /// <param name="extension">Optional extension for the devices in the category.</param>
        /// <param name="name">Optional name identifier of the category.</param>
        /// <param name="broadcast">Optional indicator if  broadcast is enabled for devices belonging to the category.</param>
        /// <param name="multicast">Optional indicator if  multicast is enabled for devices belonging to the category.</param>
        /// <param name="moduleId">Identifier for module that devices belonging to the category should use.</param>
        // ReSharper disable once TooManyDependencies
        public CategoryFilter(
            int? id = null,
            int? moduleCategoryId = null,
            string ip = null,
            string service = null,
            string extension = null,
            string name = null,
            bool? broadcast = null,
            bool? multicast = null,
            int? moduleId = null)
        {
            // A missing argument becomes null, not an empty array, so the serialized member is
            // absent rather than empty. Example: id 5 gives Ids = [5].
            this.Ids = id.HasValue ? new[] { id.Value } : null;
            // moduleCategoryId follows the same rule: null when no value is given, otherwise a
            // one-element array.
            this.ModuleCategoryIds = moduleCategoryId.HasValue ? new[] { moduleCategoryId.Value } : null;
            // Strings are checked against null only, so an empty string still becomes a
            // one-element array.
            this.Ips = ip != null ? new[] { ip } : null;
            this.Services = service != null ? new[] { service } : null;
            this.Extensions = extension != null ? new[] { extension } : null;
            this.Names = name != null ? new[] { name } : null;
            // Broadcast and Multicast stay three-state. Null leaves the flag unset, unlike false.
            this.Broadcast = broadcast;
            this.Multicast = multicast;
            this.ModuleIds = moduleId.HasValue ? new[] { moduleId.Value } : null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryFilter"/> class.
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
        public CategoryFilter(
            IEnumerable<int> ids = null,
            IEnumerable<int> moduleCategoryIds = null,
            IEnumerable<string> ips = null,
            IEnumerable<string> services = null,
            IEnumerable<string> extensions = null,
            IEnumerable<string> names = null,
            bool? broadcast = null,
            bool? multicast = null,
            IEnumerable<int> moduleIds = null)
        {
            // The references are stored without copying. A caller changing its collection
            // afterwards changes this filter.
            this.Ids = ids;
            this.ModuleCategoryIds = moduleCategoryIds;
            this.Ips = ips;
            this.Services = services;
            this.Extensions = extensions;
            this.Names = names;
            this.Broadcast = broadcast;
            this.Multicast = multicast;
            this.ModuleIds = moduleIds;
        }

        /// <summary>
        /// Gets or sets the id's.
        /// </summary>
        /// <value>
        /// The id's.
        /// </value>
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        /// <summary>
        /// Gets or sets the moduleCategory identifier's.
        /// </summary>
        /// <value>
        /// The moduleCategory id's.
        /// </value>
        [DataMember]
        public IEnumerable<int> ModuleCategoryIds { get; set; }

        /// <summary>
        /// Gets or sets the IP address's.
        /// </summary>
        /// <value>
        /// IP address's.
        /// </value>
        [DataMember]
        public IEnumerable<string> Ips { get; set; }

        /// <summary>
        /// Gets or sets the services.
        /// </summary>
        /// <value>
        /// The services.
        /// </value>
        [DataMember]
        public IEnumerable<string> Services { get; set; }

        /// <summary>
        /// Gets or sets the extensions.
        /// </summary>
        /// <value>
        /// The extensions.
        /// </value>
        [DataMember]
        public IEnumerable<string> Extensions { get; set; }

        /// <summary>
        /// Gets or sets the names.
        /// </summary>
        /// <value>
        /// names.
        /// </value>
        [DataMember]
        public IEnumerable<string> Names { get; set; }

        /// <summary>
        /// Gets or sets the broadcast.
        /// </summary>
        /// <value>
        /// Broadcast indicator.
        /// </value>
        [DataMember]
        public bool? Broadcast { get; set; }

        /// <summary>
        /// Gets or sets the multicast.
        /// </summary>
        /// <value>
        /// Multicast indicator.
        /// </value>
        [DataMember]
        public bool? Multicast { get; set; }

        /// <summary>
        /// Gets or sets the module identifier's.
        /// </summary>
        /// <value>
        /// The module id's.
        /// </value>
        [DataMember]
        public IEnumerable<int> ModuleIds { get; set; }
    }
}
