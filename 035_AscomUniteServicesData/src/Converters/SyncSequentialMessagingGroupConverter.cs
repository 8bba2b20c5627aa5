/*
 * Converts sequential messaging groups between entity and contract. Convert also converts each
 * member through SyncSequentialMessagingGroupMemberConverter, while Populate copies only the
 * group's own scalar fields.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SyncSequentialMessagingGroupConverter
    {
        public static SyncSequentialMessagingGroupDataContract Convert(this SyncSequentialMessagingGroup syncSequentialMessagingGroup)
        {
            // A null Module gives ModuleId 0, and a null member collection gives an empty list, so
            // MessagingGroupMembers on the result is not null.
            return new SyncSequentialMessagingGroupDataContract
            {
                CallId = syncSequentialMessagingGroup.CallId,
                Id = syncSequentialMessagingGroup.Id,
                ModuleId = syncSequentialMessagingGroup.Module != null ? syncSequentialMessagingGroup.Module.Id : 0,
                Description = syncSequentialMessagingGroup.Description,
                ModuleMessagingGroupId = syncSequentialMessagingGroup.ModuleMessagingGroupId,
                PermitDiversion = syncSequentialMessagingGroup.PermitDiversion,
                IsImported = syncSequentialMessagingGroup.IsImported,
                MessagingGroupMembers = syncSequentialMessagingGroup.MessagingGroupMembers != null
                    ? syncSequentialMessagingGroup.MessagingGroupMembers.Select(item => item.Convert()).ToList()
                    : new List<SyncSequentialMessagingGroupMemberDataContract>()
            };
        }

        /// <summary>
        /// Members, Module and Id are not touched. Member changes go through the member converter's
        /// own Populate.
        /// </summary>
        public static void Populate(this SyncSequentialMessagingGroup target, SyncSequentialMessagingGroupDataContract source)
        {
            target.CallId = source.CallId;
            target.Description = source.Description;
            target.ModuleMessagingGroupId = source.ModuleMessagingGroupId;
            target.PermitDiversion = source.PermitDiversion;
            target.IsImported = source.IsImported;
        }
    }
}
