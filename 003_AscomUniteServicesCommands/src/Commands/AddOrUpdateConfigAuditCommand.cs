/*
 * Carries an Id and a list of JSON audit entries for saving configuration audit data. Validate
 * accepts every instance, even one with a null list, and ToString gives only the type name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddOrUpdateConfigAuditCommand : Command
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public List<JsonAuditContract> JsonData { get; set; }

        public override string ToString()
            => GetType().Name;

        public override bool Validate()
            => true;
    }
}
