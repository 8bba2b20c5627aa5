namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract used to handle assignment roles plus the ids of their messaging groups
    /// </summary>
    [DataContract]
    public class AssignmentRoleWithMessagingGroupIds : AssignmentRoleDataContract
    {
        /// <summary>
        /// Gets or sets the Id's of the messaging groups.
        /// </summary>
        [DataMember]
        public List<int>? MessagingGroupIds { get; set; }
    }
}
