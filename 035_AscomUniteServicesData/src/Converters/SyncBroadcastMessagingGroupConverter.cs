/*
 * Converts broadcast messaging groups between entity and contract. On the entity, module category
 * ids are stored as one semicolon-separated string; on the contract they appear as a list of ints.
 */
using System.Globalization;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SyncBroadcastMessagingGroupConverter
    {
        public static SyncBroadcastMessagingGroupDataContract Convert(this SyncBroadcastMessagingGroup syncBroadcastMessagingGroup)
        {
            // A missing Module gives ModuleId 0.
            var sync = new SyncBroadcastMessagingGroupDataContract
            {
                CallId = syncBroadcastMessagingGroup.CallId,
                Id = syncBroadcastMessagingGroup.Id,
                ModuleId = syncBroadcastMessagingGroup.Module != null ? syncBroadcastMessagingGroup.Module.Id : 0,
                Description = syncBroadcastMessagingGroup.Description,
                ModuleMessagingGroupId = syncBroadcastMessagingGroup.ModuleMessagingGroupId
            };

            // "3;5;12" splits into [3, 5, 12], and a null or empty string gives an empty list.
            // int.Parse uses the current culture and throws FormatException on any non-numeric
            // part, including the empty part left by a trailing ';'.
            var listOfIds = !string.IsNullOrEmpty(syncBroadcastMessagingGroup.ModuleCategoryIds)
                ? syncBroadcastMessagingGroup.ModuleCategoryIds.Split(';').Select(int.Parse).ToList()
                : new string[0].Select(int.Parse).ToList();
            sync.ModuleCategoryIds = listOfIds;

            return sync;
        }

        public static void Populate(this SyncBroadcastMessagingGroup target, SyncBroadcastMessagingGroupDataContract source)
        {
            target.CallId = source.CallId;
            target.Description = source.Description;
            target.ModuleMessagingGroupId = source.ModuleMessagingGroupId;

            // Ids are written with the invariant culture, so [3, 5] becomes "3;5". A null or empty
            // list becomes an empty string, not null. Module is not written back.
            var listOfIds = source.ModuleCategoryIds != null
                ? source.ModuleCategoryIds.Select(id => id.ToString(CultureInfo.InvariantCulture)).ToList()
                :  new List<string>();
            target.ModuleCategoryIds = string.Join(";", listOfIds);
        }
    }
}
