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
    public class DeviceTypeWithCategoryQueryResult : PaginatedQueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<DeviceTypeWithCategoryContract> DeviceTypeWithCategories { get; set; }

        public override string ToString()
        {
            // UC is the number of DeviceTypeWithCategories, or 0 when the list is null. Count()
            // enumerates it, so a deferred query runs again.
            return string.Format("{{ TC: {0} BC: {1} I: {2} UC: {3} }}", this.TotalCount, this.BatchCount, this.Index, this.DeviceTypeWithCategories?.Count() ?? 0);
        }
    }
}
