/*
 * Carries the details for archiving one alert: who or what archived it, when it happened, and
 * optional notes. Validate checks only the length of the notes.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class ArchiveAlertCommand : Command
    {
        [DataMember]
        public int AlertId { get; set; }

        [DataMember]
        public int? ArchivedByUserId { get; set; }

        [DataMember]
        public string ArchivedNotes { get; set; }

        [DataMember]
        public DateTime ArchivedDateTime { get; set; }

        [DataMember]
        public bool ArchivedBySystem { get; set; }

        public override bool Validate()
        {
            var maxLength = 150;
            // Null notes pass, because the lifted comparison is false. Notes of 151 characters add
            // "ArchivedNotes must not be longer than 150 characters (was 151 characters)."
            if (ArchivedNotes?.Length > maxLength)
            {
                Errors.Add(nameof(ArchivedNotes), $"{nameof(ArchivedNotes)} must not be longer than {maxLength} characters (was {ArchivedNotes.Length} characters).");
            }

            return !Errors.Any();
        }
    }
}
