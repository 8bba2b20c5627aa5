using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Presence of a badge-tracked user at a location; the identity fields can only be set through
    /// the constructor, while UserIsPresent and Timestamp stay writable so the stored entry can be
    /// updated in place.
    /// </summary>
    [DataContract]
    public class PresenceDataContract : ICacheItem
    {
        /// <summary>
        /// Stores relatedDevices as the same reference that was passed in; a null here stays null.
        /// </summary>
        public PresenceDataContract(int uspId, uint uspSeqNo, int integrationId, int siteId, int locationId, int userId, int presenceLevel, bool userIsPresent, DateTime timestamp, Guid sourceId, IEnumerable<string> relatedDevices)
        {
            USPId = uspId;
            UspSeqNo = uspSeqNo;
            IntegrationId = integrationId;
            SiteId = siteId;
            LocationId = locationId;
            UserId = userId;
            PresenceLevel = presenceLevel;
            UserIsPresent = userIsPresent;
            Timestamp = timestamp;
            SourceId = sourceId;
            RelatedDevices = relatedDevices;
        }

        /// <summary> USP that uniquely identifies the event. </summary>
        [DataMember]
        public int USPId { get; private set; }

        /// <summary> Event Sequence number that uniquely identifies the event. </summary>
        [DataMember]
        public uint UspSeqNo { get; private set; }

        /// <summary> Identifier of Integration node  this event has been received from. </summary>
        [DataMember]
        public int IntegrationId { get; private set; }

        /// <summary> Identifies the site where the event was assigned to. </summary>
        [DataMember]
        public int SiteId { get; private set; }

        /// <summary> Identifies the location which this BadgePresence event has been assigned to. </summary>
        [DataMember]
        public int LocationId { get; private set; }

        /// <summary> Identifies the user which this BadgePresence event has been assigned to. </summary>
        [DataMember]
        public int UserId { get; private set; }

        /// <summary> Indicates the signal strength at which the badge is or was detected by an RTLS reader - required for disambiguation of location. </summary>
        [DataMember]
        public int PresenceLevel { get; private set; }

        /// <summary> Indicates whether the RTLS-tracked user has left the corresponding patient room. </summary>
        [DataMember]
        public bool UserIsPresent { get; set; }

        /// <summary> Time when the event occurred. </summary>
        [DataMember]
        public DateTime Timestamp { get; set; }

        /// <summary> Unique id that identifies the source of the event notification. </summary>
        [DataMember]
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Ids of devices linked to this presence event; may be null.
        /// </summary>
        [DataMember]
        public IEnumerable<string> RelatedDevices { get; private set; }
    }
}
