/*
 * Holds a patient note as free text.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PatientInformationNoteDataContract
    {
        [DataMember]
        public string Text { get; set; }
    }
}
