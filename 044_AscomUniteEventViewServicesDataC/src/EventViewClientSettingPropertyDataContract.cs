/*
 * Describes one named client setting property with an id, description and enum type; Value is a
 * boolean, so each property acts as an on/off switch.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class EventViewClientSettingPropertyDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public EventViewClientSettingPropertyTypeEnumDataContract PropertyType { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Value { get; set; }
    }
}
