/*
 * Requests removal of a rounding timer either by its own Id or by OrganizationId; Validate demands
 * that exactly one of them be positive.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteRoundingTimerCommand : Command
    {
        /// <summary>
        /// organizationId defaults to -1, so new DeleteRoundingTimerCommand(7) passes with Id
        /// alone.
        /// </summary>
        public DeleteRoundingTimerCommand(int id, int organizationId = -1)
        {
            Id = id;
            OrganizationId = organizationId;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        public override bool Validate()
        {
            Errors = new System.Collections.Generic.Dictionary<string, string>();
            if (Id > 0 && OrganizationId > 0)
            {
                Errors.Add("Id&OrganizationId", "Canot specify both trigger id and timer id");
            }

            // The two conditions cannot both hold, so the shared key is added at most once.
            if (OrganizationId <= 0 && Id <= 0)
            {
                Errors.Add("Id&OrganizationId", "Must specify either timer id or organization id");
            }

            return !Errors.Any();
        }
    }
}
