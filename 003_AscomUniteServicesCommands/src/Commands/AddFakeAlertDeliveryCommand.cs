/*
 * Describes a delivery record for an alert to a user, together with the user it was redirected
 * from. All three ids must be positive.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddFakeAlertDeliveryCommand : Command
    {
        [DataMember]
        public int AlertId { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int RedirectedFrom { get; set; }

        /// <summary>
        /// Gives a one-line trace. For example, AlertId 5, UserId 7 and RedirectedFrom 2 render as
        /// "AddFakeAlertDeliveryCommand AlertId: 5, UserId: 7, RedirectedFrom: 2".
        /// </summary>
        public override string ToString() =>
            $"{nameof(AddFakeAlertDeliveryCommand)} " +
            $"{nameof(AlertId)}: {AlertId}, " +
            $"{nameof(UserId)}: {UserId}, " +
            $"{nameof(RedirectedFrom)}: {RedirectedFrom}";

        /// <summary>
        /// Each id is checked on its own and keyed by its own name, so all three failures can be
        /// reported together.
        /// </summary>
        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if(AlertId < 1)
                Errors.Add(nameof(AlertId), $"{nameof(AlertId)} must be > 0.");

            if (UserId < 1)
                Errors.Add(nameof(UserId), $"{nameof(UserId)} must be > 0.");

            if (RedirectedFrom < 1)
                Errors.Add(nameof(RedirectedFrom), $"{nameof(RedirectedFrom)} must be > 0.");

            return !Errors.Any();
        }
    }
}
