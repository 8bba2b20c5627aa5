/*
 * Prism pub/sub event that carries a newly added UserModel to subscribers.
 */
namespace Ascom.Unite.Presentation.Users.Events
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Prism.Events;

    public class AddedUserEvent : PubSubEvent<UserModel>
    {
    }
}
