/*
 * Uses the same delivery contract and validation as AddOrUpdateAlertDeliveriesCommand. The
 * constructor passes the id and deliveries unchanged to the base constructor.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SyncAlertDeliveriesCommand : AddOrUpdateAlertDeliveriesCommand
    {
        public SyncAlertDeliveriesCommand() { }

        public SyncAlertDeliveriesCommand(int id, params AlertDeliveryContract[] deliveries) : base(id, deliveries) { }
    }
}
