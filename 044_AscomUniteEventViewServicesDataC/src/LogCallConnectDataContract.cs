using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Result of a call connect attempt, written to the log.
    /// </summary>
    [DataContract]
    public class LogCallConnectDataContract
    {
        [DataMember]
        public CallConnectDataContract CallConnect { get; set; }

        [DataMember]
        public bool IsCallStatusOk { get; set; }        // If status is ok, clear response messages.

        [DataMember]
        public string StatusDescription { get; set; }   // Details on why behind the status. 
    }
}
