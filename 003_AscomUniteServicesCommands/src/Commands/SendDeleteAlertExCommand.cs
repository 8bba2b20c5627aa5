/*
 * A deletion request that carries full alert fields as well as the id of the alert to delete.
 */
using System.Runtime.Serialization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SendDeleteAlertExCommand : SendAlertCommand
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Lists users and groups, but not the team or call ids.
        /// </summary>
        public override string ToString()
        {
            var usersInString = UserRecipientIds.ToString(id => id.ToString());
            var groupsInString = GroupRecipientIds.ToString(id => id.ToString());

            return $"{nameof(SendDeleteAlertExCommand)} Id: {Id} to users: {usersInString}, groups: {groupsInString} subj: {Subject} body: {Body}";
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so with an Id below 1 the alert checks never run and only
        /// the Id error is reported.
        /// </summary>
        public override bool Validate()
        {
            return SendUpdateAlertCommand.ValidateId(Id, Errors) && base.Validate();
        }
    }
}
