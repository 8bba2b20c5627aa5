/*
 * Prism pub/sub event whose payload is a single int.
 */
namespace Ascom.Unite.Presentation.Users.Events
{
    using Prism.Events;

    public class MessagingGroupMembersDataGridNeedsFocusEvent : PubSubEvent<int>
    {
    }
}
