using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Paged audit trail query. DataContractSerializer does not run field initializers, so the
    /// BatchCount default of 100 applies only to instances created in code.
    /// </summary>
    [DataContract]
    public class AuditTrailQuery : Query
    {
        /// <summary>
        /// This is not part of ToString, so log lines show only the batch count and index.
        /// </summary>
        [DataMember]
        public IEnumerable<AuditTrailFilter> Filters { get; set; }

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
        /// Example: BatchCount 100 and Index 2 give "{ BC:100 I:2 }".
        /// </summary>
        public override string ToString()
        {
            return "{ " + $"BC:{BatchCount} I:{Index}" + " }";
        }
    }
}
