/*
 * Carries an XML payload to be stored against a reference id, and checks both values before use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddAlertAsapMessageCommand : Command
    {
        [DataMember]
        public string RefId { get; set; }

        [DataMember]
        public string Xml { get; set; }

        public override bool Validate()
        {
            // Each call starts a new dictionary, so errors from an earlier Validate never carry
            // over.
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(RefId))
                Errors.Add(nameof(RefId), $"{nameof(RefId)} must be set");

            if (string.IsNullOrWhiteSpace(Xml))
                Errors.Add(nameof(Xml), $"{nameof(Xml)} must be set");

            // With a null RefId the ?. gives null and the comparison is false, so only the
            // must-be-set error applies. A RefId of 21 characters fails here.
            if (RefId?.Length > 20)
                Errors.Add(nameof(RefId), $"{nameof(RefId)} can't be longer than 20 characters");

            return !Errors.Any();

        }
    }
}
