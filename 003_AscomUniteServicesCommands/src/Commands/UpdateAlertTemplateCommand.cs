/*
 * Updates an existing alert template, adding an Id to every template field.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateAlertTemplateCommand : AddAlertTemplateCommand
    {
        [DataMember]
        public int Id { get; set; }

        public override string ToString()
        {
            var users = UserRecipientIds.ToString(id => id.ToString());
            var groups = GroupRecipientIds.ToString(id => id.ToString());
            return "UpdateAlertTemplateCommand '" + Name + "' to users: " + users + ", groups: " + groups + " subj: " + Subject + " body: " + Body;
        }

        public override bool Validate()
        {
            // The && operator short-circuits, so ValidateId runs only if all the template checks
            // pass. An invalid Id is therefore reported only once the other errors are gone.
            return base.Validate() && SendUpdateAlertCommand.ValidateId(Id, Errors);
        }
    }
}
