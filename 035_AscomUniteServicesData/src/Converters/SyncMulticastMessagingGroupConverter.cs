/*
 * Maps multicast messaging groups between the entity and the data contract. The entity keeps its
 * module category ids as a single semicolon-separated string, while the contract holds a list of
 * integers. Convert splits and parses that string, and Populate formats the list and joins it
 * back. Group members go through their own converter on the way out, and Populate copies scalar
 * fields only.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the SyncMulticastMessagingGroup type.
    /// </summary>
    public static class SyncMulticastMessagingGroupConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="syncMulticastMessagingGroup">The source data model.</param>
        /// <returns>
        /// The data contract model.
        /// </returns>
        public static SyncMulticastMessagingGroupDataContract Convert(this SyncMulticastMessagingGroup syncMulticastMessagingGroup)
        {
            // Module is read without a null check, so Convert throws unless the group's Module is
            // set. ModuleCategoryIds starts as null here and is always replaced a few lines below.
            var syncMulticastMessagingGroupDataContract = new SyncMulticastMessagingGroupDataContract
            {
                CallId = syncMulticastMessagingGroup.CallId,
                Description = syncMulticastMessagingGroup.Description,
                GroupNumber = syncMulticastMessagingGroup.GroupNumber,
                IsImported = syncMulticastMessagingGroup.IsImported,
                Id = syncMulticastMessagingGroup.Id,
                ModuleCategoryIds = null,
                MessagingGroupMembers = syncMulticastMessagingGroup.MessagingGroupMembers != null ? syncMulticastMessagingGroup.MessagingGroupMembers.ToList().Select(item => item.Convert()).ToList() : null,
                ModuleId = syncMulticastMessagingGroup.Module.Id,
                ModuleMessagingGroupId = syncMulticastMessagingGroup.ModuleMessagingGroupId
            };

            // A null or empty string gives no ids, so the contract gets an empty list rather than
            // null. Example: "3;17" splits into "3" and "17".
            var moduleCategoryIdsArary = !string.IsNullOrEmpty(syncMulticastMessagingGroup.ModuleCategoryIds)
                ? syncMulticastMessagingGroup.ModuleCategoryIds.Split(new char[] { ';' })
                : new string[0];
            
            // int.Parse throws FormatException on any piece that is not a number. This includes
            // the empty piece that a trailing or doubled separator produces: "3;" splits into "3"
            // and "".
            syncMulticastMessagingGroupDataContract.ModuleCategoryIds = moduleCategoryIdsArary.Select(int.Parse).ToList();

            return syncMulticastMessagingGroupDataContract;
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract model.</param>
        public static void Populate(this SyncMulticastMessagingGroup target, SyncMulticastMessagingGroupDataContract source)
        {
            // Id, Module and the member collection on the target are left unchanged.
            target.CallId = source.CallId;
            target.Description = source.Description;
            target.GroupNumber = source.GroupNumber;
            target.ModuleMessagingGroupId = source.ModuleMessagingGroupId;
            target.IsImported = source.IsImported;
            // A null id list becomes an empty list, so the stored string is empty rather than
            // null. Invariant culture keeps the digits free of culture-specific formatting.
            var intIds = source.ModuleCategoryIds != null ? source.ModuleCategoryIds.Select(id => id.ToString(CultureInfo.InvariantCulture)).ToList() : new List<string>(); ;

            // Example: ids 3 and 17 are stored as "3;17", and Convert reads that back as the same
            // list.
            target.ModuleCategoryIds = string.Join(";", intIds);
        }

        #endregion
    }
}
