/*
 * Carries a batch of alert deliveries for one alert id and validates them. Validate checks the Id
 * through SendUpdateAlertCommand.ValidateId. It then runs a chain of ErrorCheck calls over one
 * working copy of the deliveries, and each failing check adds its count to a single combined
 * Deliveries error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Newtonsoft.Json;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddOrUpdateAlertDeliveriesCommand : Command
    {
        [DataMember]
        public ICollection<AlertDeliveryContract> Deliveries { get; set; } = new List<AlertDeliveryContract>();

        public AddOrUpdateAlertDeliveriesCommand() { }

        /// <summary>
        /// Deliveries is already an empty list at this point, so the passed deliveries are added in
        /// order. Passing none leaves it empty.
        /// </summary>
        public AddOrUpdateAlertDeliveriesCommand(int id, params AlertDeliveryContract[] deliveries)
        {
            Id = id;

            foreach (var delivery in deliveries)
                Deliveries.Add(delivery);
        }

        [DataMember]
        public int Id { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            SendUpdateAlertCommand.ValidateId(Id, Errors);

            // ToList makes a separate list, so the RemoveWhere calls inside ErrorCheck act on the
            // copy and Deliveries stays as it was sent.
            var copy = Deliveries.Select(d => d).ToList();

            ErrorCheck(copy, d => d.UserId.HasValue == false && d.GroupId.HasValue == false, "{0} deliveries has/have no user id or group id");
            ErrorCheck(copy, d => d.UserId.HasValue && d.GroupId.HasValue, "{0} deliveries has/have both user id and group id");
            ErrorCheck(copy, d => string.IsNullOrEmpty(d.CallId), "{0} deliveries has/have no call id");
            // A delivery passes only if its UserId or its GroupId holds a value above zero. UserId
            // 0 with no GroupId fails, while UserId 5 passes.
            ErrorCheck(copy, d => !(d.UserId.HasValue && d.UserId.Value > 0) && !(d.GroupId.HasValue && d.GroupId.Value > 0), "{0} deliveries has/have bad user id(s) or group id(s)");

            // Two deliveries count as duplicates when they share a user id, share a group id, or
            // have the same call id compared ordinally.
            var duplicates = copy.GetDuplicates((x, y) =>
                (x.UserId.HasValue && y.UserId.HasValue && x.UserId == y.UserId) ||
                (x.GroupId.HasValue && y.GroupId.HasValue && x.GroupId == y.GroupId) ||
                x.CallId.Equals(y.CallId, System.StringComparison.Ordinal)).ToList();
            ErrorCheck(duplicates, d => true, "{0} otherwise OK deliveries were duplicates by user id, group id and/or call id");

            return !Errors.Any();
        }

        private void ErrorCheck(ICollection<AlertDeliveryContract> copy, System.Func<AlertDeliveryContract, bool> predicate, string errorMessage)
        {
            var count = copy.Count( predicate );
            
            if (count <= 0)
                return;

            copy.RemoveWhere(predicate);
            // With a count of 3, the message reads "3 deliveries has/have no call id". A later
            // failing check is appended after "; " under the same Deliveries key.
            var message = string.Format(errorMessage, count);
            if (Errors.ContainsKey("Deliveries"))
                Errors["Deliveries"] += "; " + message;
            else
                Errors.Add("Deliveries", message);
        }
    }
}
