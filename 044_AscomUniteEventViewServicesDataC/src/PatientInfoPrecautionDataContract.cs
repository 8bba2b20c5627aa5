using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Describes one patient precaution by an enum name and an enum action to apply to it, plus
    /// free text for details.
    /// </summary>
    [DataContract]
    public class PatientInfoPrecautionDataContract
    {
        [DataMember]
        public PatientInfoPrecautionActionEnumDataContract Action { get; set; }

        [DataMember]
        public PatientInfoPrecautionNameEnumDataContract Name { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
