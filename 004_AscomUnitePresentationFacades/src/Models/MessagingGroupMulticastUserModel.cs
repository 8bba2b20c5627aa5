/*
 * Describes one member's multicast status within a messaging group using plain properties with no
 * change notification; MulticastModuleStatusId reads -1 until something assigns it.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public class MessagingGroupMulticastUserModel : NotificationModel
    {
        public int MessagingGroupId { get; set; }
        public int UserId { get; set; }
        public string ModuleMessagingGroupMemberId { get; set; }

        public MessagingGroupMulticastStatusKindModel MulticastStatusKind { get; set; }

        public int MulticastModuleStatusId
        {
            get => multicastModuleStatusId;
            set => multicastModuleStatusId = value;
        }

        public string MulticastStatusTimestamp { get; set; }

        private int multicastModuleStatusId = -1;
    }
}
