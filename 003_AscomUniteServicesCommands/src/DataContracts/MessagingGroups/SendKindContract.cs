using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts.MessagingGroups
{
    /// <summary>
    /// Implicit values 0 to 6; inserting a member in the middle shifts every later value.
    /// </summary>
    [DataContract]
    public enum SendKindContract
    {
        /// <summary>
        /// Will send to every group member independently in random order.
        /// </summary>
        [EnumMember]
        Broadcast,

        /// <summary>
        /// The server will continually group members into smaller groups, using an internal algorithm, then repeatedly broadcast to each group in turn, to make a big multicast from multiple smaller multicasts.
        /// </summary>
        [EnumMember]
        Multicast,

        /// <summary>
        /// Members are ordered in a list on the server, calls are sent to each member in order.
        /// </summary>
        [EnumMember]
        Sequential,

        /// <summary>
        /// All messages are sent according to group settings.
        /// </summary>
        [EnumMember]
        Settings,

        /// <summary>
        /// All messages are sent using predefined access methods.
        /// </summary>
        [EnumMember]
        PredefinedAccess,

        /// <summary>
        /// All messages are sent using custom access methods.
        /// </summary>
        [EnumMember]
        CustomAccess,

        /// <summary>
        /// All messages are sent according to license setting for each member.
        /// </summary>
        [EnumMember]
        License,
    }
}
