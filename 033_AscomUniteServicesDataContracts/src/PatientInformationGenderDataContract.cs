/*
 * Gender as an enum value plus free text, which can carry detail that the enum lacks.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PatientInformationGenderDataContract
    {
        [DataMember]
        public PatientInformationGenderEnumDataContract Type { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
