/*
 * Competence title query derived from Query rather than PaginatedQuery, so it declares its own
 * BatchCount, defaulting to 100, and Index next to its filters and flags.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class CompetenceTitleQuery : Query
    {
        [DataMember]
        public IEnumerable<CompetenceTitleFilter> Filters { get; set; }

        [DataMember]
        public bool HasLevel { get; set; }

        /// <summary>
        /// An unset SiteId stays 0.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// Default batch count for the query.
        /// </summary>
        [DataMember]
        public int BatchCount { get; set; } = 100;

        /// <summary>
        /// Gets or sets index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// HasLevel and SiteId are not part of this text.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
