/*
 * A patient precaution: a typed category from the enum plus free text.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PatientInformationPrecautionDataContract
    {
        [DataMember]
        public PatientInformationPrecautionTypeEnumDataContract Type { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
