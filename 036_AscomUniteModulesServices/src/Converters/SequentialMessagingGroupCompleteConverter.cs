/*
 * Converts a complete sequential messaging group into its sync form. The header is converted with
 * its ConvertSync extension, and then each content item's ConvertSync fills the member list.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class SequentialMessagingGroupCompleteConverter
    {
        #region Methods

        public static SyncSequentialMessagingGroupDataContract ConvertSync(this SequentialMessagingGroupCompleteDataContract sequentialMessagingGroupComplete)
        {
            var syncMessagingGroup = sequentialMessagingGroupComplete.Header.ConvertSync();
            // A null Content gives an empty member list, and otherwise member order is kept.
            // Header must be non-null.
            syncMessagingGroup.MessagingGroupMembers = sequentialMessagingGroupComplete.Content == null ? new List<SyncSequentialMessagingGroupMemberDataContract>() :
                sequentialMessagingGroupComplete.Content.Select(item => item.ConvertSync()).ToList();
            return syncMessagingGroup;
        }

        #endregion
    }
}
