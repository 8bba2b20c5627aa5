/*
 * Asks to dismiss an active event dispatch with a free-text reason; Recall is a separate flag sent
 * alongside it.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class OperatorDismissDataContract
    {
        [DataMember]
        public bool Recall { get; set; }

        [DataMember]
        public ActiveEventDispatchDataContract EventToDismiss { get; set; }

        [DataMember]
        public string Reason { get; set; }
    }
}
