/*
 * Holds the patient diet as free text.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PatientInformationDietDataContract
    {
        [DataMember]
        public string Text { get; set; }
    }
}
