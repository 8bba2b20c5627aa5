/*
 * Paged query with the same constructors, filter type and ToString as DeviceAddressQuery. Only the
 * query type differs, which lets a handler tell the two requests apart.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DeviceAddressSmallQuery : PaginatedQuery
    {
        public DeviceAddressSmallQuery()
        {
        }

        public DeviceAddressSmallQuery(params DeviceAddressFilter[] filters)
        {
            Filters = new List<DeviceAddressFilter>(filters);
        }

        /// <summary>
        /// The ids become a single DeviceAddressFilter, then pass through the filters constructor.
        /// </summary>
        public DeviceAddressSmallQuery(params int[] ids)
            : this(new DeviceAddressFilter(ids))
        {
        }

        [DataMember]
        public IEnumerable<DeviceAddressFilter> Filters { get; set; }

        public override string ToString()
        {
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
