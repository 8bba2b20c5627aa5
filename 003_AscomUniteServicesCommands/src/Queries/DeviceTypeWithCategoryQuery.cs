/*
 * A paginated query that pairs a list of device type with category filters with a free-text
 * Pattern.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DeviceTypeWithCategoryQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<DeviceTypeWithCategoryFilter> Filters { get; set; }

        [DataMember]
        public string Pattern { get; set; }

        /// <summary>
        /// Shows inherited BatchCount and Index and the quoted Pattern, but only whether Filters is
        /// non-null; an empty list still prints Yes.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " + string.Format("BC: {0} I:{1} P:'{2}' Filters: {3}", BatchCount, Index, Pattern, Filters != null ? "Yes" : "No") + " }").ToString();
        }
    }
}
