using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Pairs an enum gender type with a free-text field, both sent as part of patient information.
    /// </summary>
    [DataContract]
    public class PatientInfoGenderDataContract
    {
        [DataMember]
        public PatientInfoGenderTypeEnumDataContract Type { get; set; }
        
        [DataMember]
        public string Text { get; set; }
    }
}
