/*
 * Serializable criteria for data links, matching on application identifiers, foreign object types
 * and ids, link types, and both integer and Guid identifiers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Filter for filtering DataLinks
    /// </summary>
    [DataContract]
    public class DataLinkFilter
    {
        [DataMember]
        public IEnumerable<Guid> ApplicationIdentifier { get; set; }

        [DataMember]
        public IEnumerable<string> ForeignObjectTypes { get; set; }

        [DataMember]
        public IEnumerable<string> ForeignIds { get; set; }

        /// <summary>
        /// The values are of the DataLinkType enum from the Commands namespace.
        /// </summary>
        [DataMember]
        public IEnumerable<DataLinkType> LinkTypes { get; set; }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        /// <summary>
        /// This list holds Guid identifiers, separate from the integer Ids list.
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> GIds { get; set; }
    }
}
