using Newtonsoft.Json;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Request to move an organization under a new parent.
    /// </summary>
    [DataContract]
    public class MoveOrganizationCommand : Command
    {
        /// <summary>
        /// Gets or sets the organization unit identifier.
        /// </summary>
        /// <value>
        /// The organization unit identifier.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the organization unit parent identifier.
        /// </summary>
        /// <value>
        /// The organization unit parent identifier.
        /// </value>
        [DataMember]
        public int? ParentId { get; set; }

        public override string ToString()
        {
            return GetType().Name;
        }

        public override bool Validate()
        {
            // Keeps earlier errors, so a second call on a failing command throws on the duplicate
            // key.
            Errors = Errors ?? new System.Collections.Generic.Dictionary<string, string>();

            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "Organization to move must be specified");
            }

            if (ParentId != null && ParentId <= 0)
            {
                Errors.Add(nameof(ParentId), "New parent organization id is invalid");
            }

            return !Errors.Any();
        }
    }
}
