/*
 * Wire enum of event types in which All is 0, the default, ahead of four specific kinds numbered 1
 * to 4.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum EventTypeEnumDataContract
    {
        [EnumMember]
        All,

        [EnumMember]
        PatientMonitor,

        [EnumMember]
        NurseCall,

        [EnumMember]
        AssistanceCall,

        [EnumMember]
        ToiletCall,
    }
}
