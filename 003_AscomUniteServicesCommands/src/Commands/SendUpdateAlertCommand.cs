/*
 * Resends an existing alert by id with new content, combining the shared id check with all of
 * SendAlertCommand's validation. Its static ValidateId is also used by the delete commands.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SendUpdateAlertCommand : SendAlertCommand
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Returns true only for an id of 1 or more. For 0 or a negative id, it adds an error under
        /// the key Id and returns false.
        /// </summary>
        public static bool ValidateId(int id, Dictionary<string, string> errors)
        {
            if (id < 1)
            {
                if (errors == null)
                {
                    errors = new Dictionary<string, string>();
                }
                errors.Add(nameof(Id), "Id must be > 0.");
            }

            return id > 0;
        }

        public override string ToString()
        {
            var usersInString = UserRecipientIds.ToString(id => id.ToString());
            var groupsInString = GroupRecipientIds.ToString(id => id.ToString());
            // Gives empty text when no team is set.
            var teamInString = TeamRecipientId.HasValue ? TeamRecipientId.ToString() : string.Empty;

            return $"{nameof(SendUpdateAlertCommand)} Id: {Id} to users: {usersInString}, " +
                   $"groups: {groupsInString}, team: {teamInString}, subj: {Subject} body: {Body}";
        }

        /// <summary>
        /// Id is checked first and short-circuits, so an Id of 0 reports only that error.
        /// </summary>
        public override bool Validate()
        {
            return ValidateId(Id, Errors) && base.Validate();
        }
    }
}
