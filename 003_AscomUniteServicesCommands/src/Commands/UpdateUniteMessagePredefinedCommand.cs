/*
 * Extends the predefined-message command with the Id of the message to change, and reuses its
 * label and title/message rules.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateUniteMessagePredefinedCommand : AddUniteMessagePredefinedCommand
    {
        public UpdateUniteMessagePredefinedCommand(int id, string label, string title,
            string message, ICollection<int> organizationIds) : base(label, title, message, organizationIds)
        {
            Id = id;
        }

        [DataMember]
        public int Id { get; set; }


        public override bool Validate()
        {
            // base.Validate must run first because it replaces Errors with a new dictionary;
            // running it after the Id check would discard an Id error. Only Id 0 is rejected.
            base.Validate();
            if (Id == 0)
            {
                Errors.Add(nameof(Id), "Not a valid Id");
            }

            return !Errors.Any();
        }
    }
}
