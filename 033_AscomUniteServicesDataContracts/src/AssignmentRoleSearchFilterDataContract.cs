namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// The role search filter data contract.
    /// </summary>
    [DataContract]
    public class AssignmentRoleSearchFilterDataContract
    {
        /// <summary>
        /// Gets or sets OrganizationIds from which assignment roles will be searched for.
        /// </summary>
        [DataMember]
        public IEnumerable<int>? OrganizationIds { get; set; }
    }
}
