namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The AssignmentRoleDataContract.
    /// </summary>
    [DataContract]
    public class AssignmentRoleDataContract : IDataExtension
    {
        /// <summary>
        /// Gets or sets the id of the assignment role
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the assignment role
        /// </summary>
        [DataMember]
        public byte[]? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the name of the role
        /// </summary>
        [DataMember]
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the role allows chatting within the role.
        /// </summary>
        [DataMember]
        public bool AllowRoleChat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether users with this role is mandatory for the organization.
        /// </summary>
        [DataMember]
        public bool Mandatory { get; set; }

        /// <summary>
        /// Gets or sets the AssignmentAreaId of the AssignmentRole.
        /// </summary>
        [DataMember]
        public int AssignmentAreaId { get; set; }

        /// <summary>
        /// Gets or sets the event levels.
        /// </summary>
        [DataMember]
        public IEnumerable<EventLevelDataContract>? EventLevels { get; set; }

        /// <summary>
        /// Gets or sets the assignment role type.
        /// </summary>
        [DataMember]
        public AssignmentRoleTypeEnumDataContract AssignmentRoleType { get; set; }

        /// <summary>
        /// Gets or sets the SortOrder.
        /// </summary>
        [DataMember]
        public int SortOrder { get; set; }

        /// <summary>
        /// Gets or sets the UserRoleId.
        /// </summary>
        [DataMember]
        public int UserRoleId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the assignment role is status notification receiver.
        /// True = Receives notifications during pause and unavailable team status.
        /// </summary>
        [DataMember]
        public bool IsSystemStatusNotificationReceiver { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the assignment role is status notification receiver.
        /// True = Receives notifications during pause and unavailable shift status.
        /// </summary>
        [DataMember]
        public bool IsShiftStatusNotificationReceiver { get; set; } = false;

        /// <summary>
        /// Gets or sets the VoiceNumber to recieve calls as.
        /// </summary>
        [DataMember]
        public string VoiceNumber { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the MaxNoOfAssignees.
        /// </summary>
        [DataMember]
        public int MaxNoOfAssignees { get; set; }
    }
}
