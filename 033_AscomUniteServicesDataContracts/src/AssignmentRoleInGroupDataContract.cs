namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The assignment role in group data contract
    /// </summary>
    [DataContract]
    public class AssignmentRoleInGroupDataContract : IDataExtension
    {
        /// <summary>
        /// Gets or sets the id of the assignment role
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the role
        /// </summary>
        [DataMember]
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the assignment role type.
        /// </summary>
        [DataMember]
        public AssignmentRoleTypeEnumDataContract AssignmentRoleType { get; set; }

        /// <summary>
        /// Gets or sets the organization id
        /// </summary>
        [DataMember]
        public int OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the organization name
        /// </summary>
        [DataMember]
        public string? OrganizationName { get; set; }

        /// <summary>
        /// Gets or sets the messaging groups
        /// </summary>
        [DataMember]
        public IEnumerable<IdNameDataContract>? MessagingGroups { get; set; }
    }
}
