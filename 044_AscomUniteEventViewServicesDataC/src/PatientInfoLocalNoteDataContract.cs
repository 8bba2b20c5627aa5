using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Holds a local note's text and last-modified time; the property name says UTC, but DateTime
    /// does not enforce the kind.
    /// </summary>
    [DataContract]
    public class PatientInfoLocalNoteDataContract
    {
        [DataMember]
        public DateTime LastModifiedUtcTime { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
