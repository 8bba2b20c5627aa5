using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Links patient information to a location id, with an enum saying what kind of location it is.
    /// </summary>
    [DataContract]
    public class PatientInfoLocationDataContract
    {
        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public PatientInfoLocationTypeEnumDataContract Type { get; set; }
    }
}
