using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Dispatch request for an active event. The same shape serves a plain dispatch, an update
    /// (priority and alert text) and a dismiss, selected by the two flags.
    /// </summary>
    [DataContract]
    public class ActiveEventDispatchDataContract
    {
        //Common event data

        [DataMember(Name = "USPId")]
        public int USPId { get; set; }

        /// <summary>
        /// This value can not be used as a unique identifier. Integration Id overflows at 10 000 000 thus non-unique.
        /// </summary>
        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public bool IsUpdateEvent { get; set; }

        [DataMember]
        public bool IsDismissEvent { get; set; }

        /// <summary>
        /// Nullable so that an update can leave the priority unchanged.
        /// </summary>
        [DataMember]
        public ActiveEventPriorityEnumDataContract? EventUpdatePriority { get; set; }

        [DataMember]
        public string EventUpdateAlertText { get; set; }

        [DataMember]
        public IEnumerable<ActiveEventDispatchAssignmentDataContract> DispatchAssignments { get; set; }

        [DataMember]
        public UserDataContract DispatchingUser { get; set; }
    }
}
