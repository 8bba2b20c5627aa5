/*
 * Converts a complete multicast messaging group, header plus member list, into its sync form. The
 * header's ConvertSync creates the result, and then each member's ConvertSync fills
 * MessagingGroupMembers.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class MulticastMessagingGroupCompleteConverter
    {
        #region Methods

        public static SyncMulticastMessagingGroupDataContract ConvertSync(this MulticastMessagingGroupCompleteDataContract multicastMessagingGroupComplete)
        {
            var syncMessagingGroup = multicastMessagingGroupComplete.Header.ConvertSync();
            // Header must be non-null. A null Content gives an empty member list rather than null,
            // and member order is kept.
            syncMessagingGroup.MessagingGroupMembers = multicastMessagingGroupComplete.Content == null ? new List<SyncMulticastMessagingGroupMemberDataContract>() :
                multicastMessagingGroupComplete.Content.Select(item => item.ConvertSync()).ToList();
            return syncMessagingGroup;
        }

        #endregion
    }
}
