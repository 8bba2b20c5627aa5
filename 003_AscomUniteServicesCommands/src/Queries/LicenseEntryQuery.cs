/*
 * A non-paginated license entry query holding filters, a site id that defaults to 0, and a
 * serialized IncludeSitelessEntries flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class LicenseEntryQuery : Query
    {
        [DataMember]
        public IEnumerable<LicenseEntryFilter> Filters { get; set; }

		[DataMember]
		public int SiteId { get; set; }

        [DataMember]
        public bool IncludeSitelessEntries { get; set; }
    }
}
