namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Unite server module synchronization kinds designation.
    /// </summary>
    [DataContract]
    public enum ModuleSynchronizationKindDataContract
    {
        /// <summary>
        /// Unite server module synchronization kind is not specified.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Unite server module synchronization kind for Assignment data.
        /// </summary>
        [EnumMember]
        Assingment,

        /// <summary>
        /// Unite server module synchronization kind for BroadcastMessagingGroup data.
        /// </summary>
        [EnumMember]
        BroadcastMessagingGroup,

        /// <summary>
        /// Unite server module synchronization kind for Connection data.
        /// </summary>
        [EnumMember]
        Connection,

        /// <summary>
        /// Unite server module synchronization kind for Event data.
        /// </summary>
        [EnumMember]
        Event,

        /// <summary>
        /// Unite server module synchronization kind for EventElement data.
        /// </summary>
        [EnumMember]
        EventElement,

        /// <summary>
        /// Unite server module synchronization kind for Integration data.
        /// </summary>
        [EnumMember]
        Integration,

        /// <summary>
        /// Unite server module synchronization kind for Interface data.
        /// </summary>
        [EnumMember]
        Interface,

        /// <summary>
        /// Unite server module synchronization kind for IpDect data.
        /// </summary>
        [EnumMember]
        IpDect,

        /// <summary>
        /// Unite server module synchronization kind for Location data.
        /// </summary>
        [EnumMember]
        Location,

        /// <summary>
        /// Unite server module synchronization kind for MessageDiversion data.
        /// </summary>
        [EnumMember]
        MessageDiversion,

        /// <summary>
        /// Unite server module synchronization kind for MulticastMessagingGroup data.
        /// </summary>
        [EnumMember]
        MulticastMessagingGroup,

        /// <summary>
        /// Unite server module synchronization kind for RoomConfiguration data.
        /// </summary>
        [EnumMember]
        RoomConfiguration,

        /// <summary>
        /// Unite server module synchronization kind for SequentialMessagingGroup data.
        /// </summary>
        [EnumMember]
        SequentialMessagingGroup,

        /// <summary>
        /// Unite server module synchronization kind for Shift data.
        /// </summary>
        [EnumMember]
        Shift,

        /// <summary>
        /// Unite server module synchronization kind - signalling synchronization of all data to be done.
        /// </summary>
        [EnumMember]
        Synchronization,

        /// <summary>
        /// When a user changed.
        /// </summary>
        [EnumMember]
        User,

        /// <summary>
        /// Unite server module synchronization kind for Source Topology Service.
        /// </summary>
        [EnumMember]
        SourceTopology,

        /// <summary>
        /// Unite server module synchronization kind for Licensing.
        /// </summary>
        [EnumMember]
        Licensing,

        /// <summary>
        /// Unite server module synchronization kind for Service tasks.
        /// </summary>
        [EnumMember]
        ServiceTask,

        /// <summary>
        /// Unite server module synchronization kind for refreshing a Location Map in the Unite CM WPF Client.
        /// </summary>
        [EnumMember]
        LocationMap,

        /// <summary>
        /// Unite server module synchronization kind for Rtls User objects.
        /// </summary>
        [EnumMember]
        RtlsUser,

        /// <summary>
        /// Unite server module synchronization kind for Number Plan changes.
        /// </summary>
        [EnumMember]
        NumberPlan,

        /// <summary>
        /// Unite server module synchronization kind for a when an IntegrationLocation service has changes (Created, Modified, Deleted).
        /// </summary>
        [EnumMember]
        IntegrationLocation
    }
}
