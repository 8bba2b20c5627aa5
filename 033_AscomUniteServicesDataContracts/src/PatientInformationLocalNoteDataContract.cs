/*
 * A local patient note with the time it was last modified.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class PatientInformationLocalNoteDataContract
    {
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Nullable, so a note that has never been modified can be sent without a time.
        /// </summary>
        [DataMember]
        public DateTime? LastModifiedTime { get; set; }
    }
}
