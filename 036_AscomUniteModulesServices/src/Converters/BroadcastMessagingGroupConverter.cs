/*
 * Translates broadcast messaging groups between the service model and the module model.
 * ConvertToBroadcast builds the module contract from a service group and flattens its broadcast
 * categories into id strings. ConvertSync and Populate go the other way, parsing those strings
 * back into integer category ids for a new or an existing sync contract. The group id, description
 * and call id are copied as they are in both directions.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Modules.Services.DataContracts;
using ServiceMessagingGroupDataContract = Ascom.Unite.Services.DataContracts.MessagingGroupDataContract;
using ServiceCategoryDataContract = Ascom.Unite.Services.DataContracts.CategoryDataContract;
using ServiceSyncBroadcastMessagingGroupDataContract = Ascom.Unite.Services.DataContracts.SyncBroadcastMessagingGroupDataContract;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class BroadcastMessagingGroupConverter
    {
        public static BroadcastMessagingGroupDataContract ConvertToBroadcast(this ServiceMessagingGroupDataContract messagingGroup)
        {
            var conversion = new BroadcastMessagingGroupDataContract
            {
                Id = messagingGroup.ModuleMessagingGroupId,
                Description = messagingGroup.Name,
                CallId = messagingGroup.CallId
            };

            // AddRange copies the service categories into a local list; a null BroadcastCategories
            // makes it throw ArgumentNullException.
            var broadcastCategories = new List<ServiceCategoryDataContract>();
            broadcastCategories.AddRange(messagingGroup.BroadcastCategories);

            // Each module category id becomes an invariant-culture string in the same order, so
            // ids 12 and 7 give InterfaceId ["12", "7"].
            conversion.InterfaceId = broadcastCategories.Select(item => item.ModuleCategoryId.ToString(CultureInfo.InvariantCulture)).ToArray();

            return conversion;
        }

        public static ServiceSyncBroadcastMessagingGroupDataContract ConvertSync(this BroadcastMessagingGroupDataContract messagingGroup)
        {
            // A null InterfaceId yields an empty id list rather than null; any entry that is not
            // an integer makes int.Parse throw FormatException.
            var conversion = new ServiceSyncBroadcastMessagingGroupDataContract()
            {
                ModuleMessagingGroupId = messagingGroup.Id,
                Description = messagingGroup.Description,
                CallId = messagingGroup.CallId,
                ModuleCategoryIds = messagingGroup.InterfaceId != null
                    ? new List<int>(messagingGroup.InterfaceId.Select(int.Parse))
                    : new List<int>(),
            };
            return conversion;
        }

        /// <summary>
        /// Updates an existing sync contract in place with the same rules as ConvertSync, but
        /// leaves its ModuleMessagingGroupId as it was.
        /// </summary>
        public static void Populate(this ServiceSyncBroadcastMessagingGroupDataContract target, BroadcastMessagingGroupDataContract source)
        {
            target.Description = source.Description;
            target.CallId = source.CallId;
            target.ModuleCategoryIds = source.InterfaceId != null
                ? new List<int>(source.InterfaceId.Select(int.Parse))
                : new List<int>();
        }
    }
}
