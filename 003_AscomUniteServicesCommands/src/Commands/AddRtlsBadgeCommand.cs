/*
 * Describes a new RTLS badge and checks it before use. Validate builds a fresh Errors dictionary
 * on each call and returns true only when no rule added an entry. BadgeId is required and capped
 * at 100 characters. A badge may name a user or an organization, but not both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract()]
    public class AddRtlsBadgeCommand : Command
    {
        [DataMember]
        public int? UserId { get; set; }

        [DataMember]
        public string BadgeId { get; set; }

        [DataMember]
        public int BadgeType { get; set; }

        [DataMember]
        public int? OrganizationId { get; set; }

        [DataMember]
        public int? SiteId { get; set; }

        public override string ToString() => GetType().Name;
        
        public override bool Validate() {

            Errors = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(BadgeId))
            {
                Errors.Add(nameof(BadgeId), "Vendors id of batch must be specified.");
            }

            // An empty BadgeId fails only the check above, because this one needs more than 100
            // characters, so the two Adds on the same key never both run.
            if (BadgeId != null && BadgeId.Length > 100)
            {
                Errors.Add(nameof(BadgeId), "Vendors id of batch must not be longer than 100 characters.");
            }
            
            // The nested checks share one combined key, so UserId 5 with OrganizationId 3 gives
            // exactly one "User&Organization" entry; SiteId and BadgeType are not checked.
            if(UserId.HasValue){
                if(OrganizationId.HasValue){
                    Errors.Add("User&Organization", "Cannot specify both user and organization");
                }
            }
            
            return !Errors.Any();
        }
    }
}
