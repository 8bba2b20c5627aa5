/*
 * Serializable bundle of cached state, one collection per kind: active events, RTLS info, speech,
 * presence, tasks and captures.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// A collection left unset is sent as null rather than as an empty list, so readers see null
    /// for that kind.
    /// </summary>
    [DataContract]
    public class CacheDataDataContract
    {
        [DataMember]
        public ICollection<ActiveEventDataContract> ActiveEvent { get; set; }

        [DataMember]
        public ICollection<RtlsInfoDataContract> RtlsInfo { get; set; }

        [DataMember]
        public ICollection<SpeechDataContract> Speech { get; set; }

        [DataMember]
        public ICollection<PresenceDataContract> Presence { get; set; }

        [DataMember]
        public ICollection<TaskDataContract> Task { get; set; }

        [DataMember]
        public ICollection<CaptureDataContract> Capture { get; set; }
    }
}
