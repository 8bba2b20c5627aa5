/*
 * Prism pub/sub event with an int payload.
 */
namespace Ascom.Unite.Presentation.Users.Events
{
    using Prism.Events;

    public class SetUserNavigationMenuEvent : PubSubEvent<int>
    {
        public enum UserNavigationMenuItem
        {
            /// <summary>
            /// None is -1, below the zero-based menu item values.
            /// </summary>
            None = -1,
            UserList = 0,
            GroupList = 1,
            FileImport = 2,
        }
    }
}
