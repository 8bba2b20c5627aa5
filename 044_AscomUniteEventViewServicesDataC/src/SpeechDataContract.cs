using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Start or end of speech playback for an event; the identity fields are fixed in the
    /// constructor, while SpeechInProgress and Timestamp stay writable for updates.
    /// </summary>
    [DataContract]
    public class SpeechDataContract : ICacheItem
    {
        /// <summary>
        /// relatedDevices is stored as the same reference that was passed in, so a null here stays
        /// null.
        /// </summary>
        public SpeechDataContract(int uspId, uint uspSeqNo, int integrationId, int eventId, int siteId, int locationId, bool speechInProgress, DateTime timestamp, Guid sourceId, IEnumerable<string> relatedDevices)
        {
            USPId = uspId;
            UspSeqNo = uspSeqNo;
            IntegrationId = integrationId;
            EventId = eventId;
            SiteId = siteId;
            LocationId = locationId;
            SpeechInProgress = speechInProgress;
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

        /// <summary> USP Event Id this DSP starts/completes speech playback. </summary>
        [DataMember]
        public int EventId { get; private set; }

        /// <summary> Identifies the site where this DSP starts/completes speech playback was assigned to. </summary>
        [DataMember]
        public int SiteId { get; private set; }

        /// <summary> Identifies the locaiton that where this DSP starts/completes speech playback was assigned to. </summary>
        [DataMember]
        public int LocationId { get; private set; }

        /// <summary> Indiciates if this DSP starts/completes speech playback was assigned to specific spaker. </summary>
        [DataMember]
        public bool SpeechInProgress { get; set; }

        /// <summary> Time when the event occurred. </summary>
        [DataMember]
        public DateTime Timestamp { get; set; }

        /// <summary> Unique id that identifies the source of the event notification. </summary>
        [DataMember]
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Ids of devices linked to this playback; may be null.
        /// </summary>
        [DataMember]
        public IEnumerable<string> RelatedDevices { get; private set; }
    }
}
