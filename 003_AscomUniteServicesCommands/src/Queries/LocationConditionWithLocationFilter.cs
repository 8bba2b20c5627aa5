using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Criteria for location conditions. A null list adds no condition.
    /// </summary>
    [DataContract]
    public class LocationConditionWithLocationFilter
    {
        /// <summary>
        /// Gets or sets Ids.
        /// Either one id or a range of Ids
        /// </summary>
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        /// <summary>
        /// Gets or sets LocationIds.
        /// Either one id or a range of LocationIds
        /// </summary>
        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        /// <summary>
        /// Gets or sets OrganizationIds.
        /// Either one id or a range of OrganizationIds
        /// </summary>
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        /// <summary>
        /// Gets or sets IntegrationIds.
        /// Either one id or a range of IntegrationIds
        /// </summary>
        [DataMember]
        public IEnumerable<int> IntegrationIds { get; set; }

        /// <summary>
        /// Gets or sets locations external values
        /// </summary>
        [DataMember]
        public IEnumerable<string> ExternalValues { get; set; }
    }
}
