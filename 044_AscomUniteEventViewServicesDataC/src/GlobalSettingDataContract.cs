/*
 * Carries one global setting as an enum key with its value always held as a string, so readers
 * convert it according to the key.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class GlobalSettingDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public GlobalSettingTypeEnumDataContract Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
