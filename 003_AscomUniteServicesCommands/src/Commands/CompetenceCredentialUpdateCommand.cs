/*
 * Extends the credential add command with an Id and a Timestamp byte array, and Validate requires
 * both to be present on top of the name and length rules.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class CompetenceCredentialUpdateCommand : CompetenceCredentialAddCommand
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        public override string ToString()
            => Name;

        public override bool Validate()
        {
            // The base call replaces Errors with a new dictionary holding the name and length
            // errors. Its return value is ignored, and the result is recomputed below from all
            // entries.
            base.Validate();

            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "CompetenceCredential id must be specified");
            }

            // A null array and a zero-length array both fail.
            if (Timestamp == null || Timestamp.Length == 0)
            {
                Errors.Add(nameof(Timestamp), "Timestamp cannot be null");
            }

            return Errors.Any() == false;
        }
    }
}
