using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Query for retrieving DataLinks
    /// </summary>
    [DataContract]
    public class DataLinkQuery : PaginatedQuery
    {
        /// <summary>
        /// Multiple filters may be supplied. The summary shows only whether the list is null.
        /// </summary>
        [DataMember]
        public IEnumerable<DataLinkFilter> Filters { get; set; }

        /// <summary>
        /// Gets or sets retrieving of broken links.
        /// </summary>
        /// <value>
        /// Broken links.
        /// </value>
        [DataMember]
        public bool BrokenLinks { get; set; }

        public override string ToString()
        {
            // BrokenLinks is not included in the log summary.
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
