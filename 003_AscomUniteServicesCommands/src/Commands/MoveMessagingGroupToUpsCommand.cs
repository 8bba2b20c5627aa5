using Newtonsoft.Json;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Request to move one messaging group.
    /// </summary>
    [DataContract]
    public class MoveMessagingGroupToUpsCommand : Command
    {
        /// <summary>
        /// Gets or sets the Messaging groups id.
        /// </summary>
        /// <value>
        /// The Messaging groups id.
        /// </value>
        [DataMember]
        public int MessagingGroupId { get; set; }

        public override bool Validate()
        {
            Errors = new System.Collections.Generic.Dictionary<string, string>();

            // Ids start at 1; zero is the unset default of int.
            if (MessagingGroupId <= 0)
            {
                Errors.Add(nameof(MessagingGroupId), "MessagingGroupId must be > 0.");
            }

            return !Errors.Any();
        }
    }
}
