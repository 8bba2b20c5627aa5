using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Pairs a doctor's name with an enum type, both sent as part of patient information.
    /// </summary>
    [DataContract]
    public class PatientInfoDoctorDataContract
    {
        [DataMember]
        public PatientInfoDoctorTypeEnumDataContract Type { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
