using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Capture query with its own paging members. DataContractSerializer does not apply the
    /// BatchCount default of 100 on deserialization.
    /// </summary>
    [DataContract]
    public class CaptureQuery : Query
    {
        [DataMember]
        public IEnumerable<CaptureFilter> Filters { get; set; }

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

        public override string ToString()
        {
            // F shows "Yes" for any non-null Filters, including an empty one.
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
