/*
 * Identifies a competence credential to delete by Id, and Validate rejects any Id that is zero or
 * negative.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class CompetenceCredentialDeleteCommand : Command
    {
        public CompetenceCredentialDeleteCommand(int id)
        {
            Id = id;
        }

        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Concatenating the string with a char and the Id yields text such as
        /// "CompetenceCredentialDeleteCommand 12".
        /// </summary>
        public override string ToString()
	        => GetType().Name + ' ' + Id;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "Competence credential id must be specified");
            }

            return Errors.Any() == false;
        }
    }
}
