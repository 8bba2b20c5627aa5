namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// Look up a user or a messaging group.
    /// </summary>
    [DataContract]
    public class UserOrMessagingGroupQuery : Query
    {
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        [DataMember]
        public int? UserId { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        [DataMember]
        public int? GroupId { get; set; }

        /// <summary>
        /// Gets or sets the user user service id.
        /// </summary>
        [DataMember]
        public int? UusId { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the CallId with Prefix.
        /// </summary>
        [DataMember]
        public string CallIdWithPrefix { get; set; }

        /// <summary>
        /// Gets or sets the prefix.
        /// </summary>
        [DataMember]
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the SubAddress.
        /// </summary>
        [DataMember]
        public string SubAddress { get; set; }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        [DataMember]
        public string Ip { get; set; }

        /// <summary>
        /// Gets or sets the service.
        /// </summary>
        [DataMember]
        public string Service { get; set; }

        /// <summary>
        /// Gets or sets the module kind.
        /// </summary>
        [DataMember]
        public ModuleTypeDataContract ModuleKind { get; set; }

        /// <summary>
        /// Gets or sets flag to not lookup group members
        /// </summary>
        [DataMember]
        public bool DontLookUpGroupMembers { get; set; }

        /// <summary>
        /// Gets or sets flag to request collaboration capability on user devices (and capable standby devices)
        /// </summary>
        [DataMember]
        public bool RequestCollaborationCapability { get; set; }

        /// <summary>
        /// Gets or sets the PriorityLevel of the Request.
        /// </summary>
        [DataMember]
        public int MessagePriority { get; set; }

        /// <summary>
        /// Gets or sets flag to forced reception of the alert (route even if reception is disabled)
        /// </summary>
        [DataMember]
        public bool ForcedReception { get; set; }

        /// <summary>
        /// Gets or sets if the MultiDeviceMode should be used for the stream
        /// </summary>
        [DataMember]
        public MultiDeviceMode MultiDeviceMode { get; set; }

        /// <summary>
        /// Refresh cache with latest changes from UNITE database
        /// </summary>
        [DataMember]
        public bool RefreshCache { get; set; }
    }
}
