/*
 * Maps multicast group heads between a messaging group, the head contract and the sync contract.
 * The head stores category ids as strings in InterfaceId, while the sync contract holds them as
 * ints in ModuleCategoryIds. Going to sync, the strings are parsed. Going back, the ints are
 * formatted with the invariant culture. Populate writes the same fields as ConvertSync into an
 * existing sync instance.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class MulticastMessagingGroupHeadConverter
    {
        #region Methods

        /// <summary>
        /// TotalMulticastCategories is copied unchanged into InterfaceId, which the sync
        /// conversions below read as category id strings. Name becomes Description.
        /// </summary>
        public static MulticastMessagingGroupHeadDataContract ConvertToMulticast(this MessagingGroupDataContract messagingGroup)
        {
            var multicastMessagingGroupHead = new MulticastMessagingGroupHeadDataContract
            {
                Id = messagingGroup.ModuleMessagingGroupId,
                CallId = messagingGroup.CallId,
                GroupNumber = messagingGroup.MulticastMessagingGroupNumber,
                Description = messagingGroup.Name,
                InterfaceId = messagingGroup.TotalMulticastCategories
            };

            return multicastMessagingGroupHead;
        }

        public static SyncMulticastMessagingGroupDataContract ConvertSync(this MulticastMessagingGroupHeadDataContract multicastMessagingGroupHead)
        {
            // Each InterfaceId entry goes through int.Parse: ["3","7"] becomes [3,7], and a
            // non-numeric entry throws FormatException. A null InterfaceId gives an empty list.
            var messagingGroup = new SyncMulticastMessagingGroupDataContract
            {
                CallId = multicastMessagingGroupHead.CallId,
                Description = multicastMessagingGroupHead.Description,
                GroupNumber = multicastMessagingGroupHead.GroupNumber,
                ModuleMessagingGroupId = multicastMessagingGroupHead.Id,
                ModuleCategoryIds = multicastMessagingGroupHead.InterfaceId == null ? new List<int>() : new List<int>(multicastMessagingGroupHead.InterfaceId.Select(int.Parse))
            };

            return messagingGroup;
        }

        public static MulticastMessagingGroupHeadDataContract ConvertSync(this SyncMulticastMessagingGroupDataContract messagingGroup)
        {
            // A null ModuleCategoryIds gives an empty array, not null. Ids [3,7] become ["3","7"].
            var multicastMessagingGroupHead = new MulticastMessagingGroupHeadDataContract
            {
                Id = messagingGroup.ModuleMessagingGroupId,
                Description = messagingGroup.Description,
                CallId = messagingGroup.CallId,
                GroupNumber = messagingGroup.GroupNumber,
                InterfaceId = messagingGroup.ModuleCategoryIds == null ? new string[0] : new List<string>(messagingGroup.ModuleCategoryIds.Select(item => item.ToString(CultureInfo.InvariantCulture))).ToArray()
            };

            return multicastMessagingGroupHead;
        }

        /// <summary>
        /// The target keeps its identity, and only these five fields are overwritten.
        /// ModuleCategoryIds is replaced with a new list parsed as in ConvertSync, so the same
        /// FormatException rule applies.
        /// </summary>
        public static void Populate(this SyncMulticastMessagingGroupDataContract target, MulticastMessagingGroupHeadDataContract source)
        {
            target.CallId = source.CallId;
            target.Description = source.Description;
            target.GroupNumber = source.GroupNumber;
            target.ModuleMessagingGroupId = source.Id;
            target.ModuleCategoryIds = source.InterfaceId == null ? new List<int>() : new List<int>(source.InterfaceId.Select(int.Parse));
        }

        #endregion
    }
}
