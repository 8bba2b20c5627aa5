/*
 * Carries four integer counts, for sync users and for broadcast, multicast and sequential
 * messaging groups, in one serialized reply.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// See AscomDataContracts.SwingServiceContract.GetSyncStatus
    /// </summary>
    [DataContract]
    public class SyncStatusDataContract
    {
        /// <summary>
        /// Every count is a plain int, so an unset count arrives as 0, the same as a real zero.
        /// </summary>
        [DataMember]
        public int SyncUserCount { get; set; }

        [DataMember]
        public int SyncBroadcastMessagingGroupCount { get; set; }

        [DataMember]
        public int SyncMulticastMessagingGroupCount { get; set; }

        [DataMember]
        public int SyncSequentialMessagingGroupCount { get; set; }

    }
}
