namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class DetectedBeaconQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<DetectedBeaconContract> DetectedBeacons { get; set; }

        public override string ToString()
        {
            // The summary holds only the beacon count, because this result carries no paging
            // values.
            var stringBuilder = new StringBuilder("{ ");

            // A null DetectedBeacons prints as "{ DBC: 0 }", the same as an empty list. Count()
            // enumerates the sequence.
            stringBuilder.Append(string.Format("DBC: {0}", this.DetectedBeacons?.Count() ?? 0));

            stringBuilder.Append(" }");

            return stringBuilder.ToString();
        }
    }
}
