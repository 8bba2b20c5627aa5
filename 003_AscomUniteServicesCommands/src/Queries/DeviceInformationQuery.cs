/*
 * Paged device query. Each constructor builds one DeviceInformationFilter from ids, identifiers or
 * kinds and chains into the filters constructor. The static QueryByPatterns does the same for
 * patterns.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Query to get devices.
    /// </summary>
    [DataContract]
    public class DeviceInformationQuery : PaginatedQuery
    {
        public DeviceInformationQuery()
        {
        }

        public DeviceInformationQuery(params DeviceInformationFilter[] filters)
        {
            Filters = new List<DeviceInformationFilter>(filters);
        }

        /// <summary>
        /// Overloads are chosen by argument type: new DeviceInformationQuery(4) matches int ids, a
        /// string matches identifiers, and a DeviceKindContract matches kinds.
        /// </summary>
        public DeviceInformationQuery(params int[] ids)
            : this(new DeviceInformationFilter(ids))
        {
        }

        public DeviceInformationQuery(params string[] identifiers)
            : this(new DeviceInformationFilter(identifiers))
        {
        }

        public DeviceInformationQuery(params DeviceKindContract[] kinds)
            : this(new DeviceInformationFilter(kinds))
        {
        }

        /// <summary>
        /// This is a static method because a params string[] constructor already exists for
        /// identifiers, and a second constructor with the same signature cannot be declared.
        /// </summary>
        public static DeviceInformationQuery QueryByPatterns(params string[] patterns)
            => new DeviceInformationQuery(new DeviceInformationFilter { Patterns = new List<string>(patterns) });

        /// <summary>
        /// Gets or sets the filters.
        /// </summary>
        /// <value>
        /// The filters.
        /// </value>
        [DataMember]
        public IEnumerable<DeviceInformationFilter> Filters { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Only whether Filters is non-null appears here, not the filter contents.
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
