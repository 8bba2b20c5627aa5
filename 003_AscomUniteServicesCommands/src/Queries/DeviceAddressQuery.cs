/*
 * Paged device address query. The id constructor wraps its arguments in one DeviceAddressFilter
 * and chains into the filters constructor, which copies the array into a list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DeviceAddressQuery : PaginatedQuery
    {
        public DeviceAddressQuery()
        {
        }

        public DeviceAddressQuery(params DeviceAddressFilter[] filters)
        {
            Filters = new List<DeviceAddressFilter>(filters);
        }

        /// <summary>
        /// For example, new DeviceAddressQuery(7) gives one filter with Ids [7] and every other
        /// criterion null.
        /// </summary>
        public DeviceAddressQuery(params int[] ids)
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
