/*
 * A patient's doctor: a typed role from the enum plus a name.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PatientInformationDoctorDataContract
    {
        [DataMember]
        public PatientInformationDoctorTypeEnumDataContract Type { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
