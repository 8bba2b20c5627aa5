namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class DeviceAddressQueryResult : PaginatedQueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<DeviceAddressContract> DeviceAddresses { get; set; }

        public override string ToString()
        {
            // "{{" and "}}" are string.Format escapes for literal braces. A null DeviceAddresses
            // gives UC: 0, so null and empty look the same in logs.
            return string.Format("{{ TC: {0} BC: {1} I: {2} UC: {3} }}", this.TotalCount, this.BatchCount, this.Index, this.DeviceAddresses?.Count() ?? 0);
        }
    }
}
