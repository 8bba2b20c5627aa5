/*
 * Removes the application identified by a Guid. Validate keeps the existing Errors dictionary,
 * creating one only when it is null, and clears it. It fails only on an empty Guid, which is
 * stored under the key GId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteApplicationCommand : Command
    {
        [DataMember]
        public Guid Id { get; set; }

        public override bool Validate()
        {
            if (Errors == null)
                Errors = new Dictionary<string, string>();

            Errors.Clear();

            if (Id == Guid.Empty)
                Errors.Add("GId", "Value must be specified");

            return !Errors.Any();
        }
    }
}
