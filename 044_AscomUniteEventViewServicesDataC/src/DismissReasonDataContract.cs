/*
 * Serializable pair of a numeric id and the text of a dismiss reason.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class DismissReasonDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Reason { get; set; }
    }
}
