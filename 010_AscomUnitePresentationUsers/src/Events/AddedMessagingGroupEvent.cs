/*
 * Prism pub/sub event that carries a newly added MessagingGroupModel to subscribers.
 */
namespace Ascom.Unite.Presentation.Users.Events
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Prism.Events;

    public class AddedMessagingGroupEvent : PubSubEvent<MessagingGroupModel>
    {
    }
}
