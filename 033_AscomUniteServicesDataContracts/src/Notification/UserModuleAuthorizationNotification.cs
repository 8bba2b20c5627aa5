/*
 * Announces that module authorizations were added to or removed from a user, listing the module
 * ids involved. The factories take params arrays, so Added(4, 1, 2) gives UserId 4 and ModuleIds
 * [1, 2], and Added(4) gives an empty list.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;

    public class UserModuleAuthorizationNotification : EntityNotificationBase
    {
        public const string AddedTopic = "UserModuleAuthorization added A263D602-7C3C-4DA3-8A7E-F60167A62010";

        public const string DeletedTopic = "UserModuleAuthorization deleted A263D602-7C3C-4DA3-8A7E-F60167A62010";

        private const string SerializationIdentifier = "{A263D602-7C3C-4DA3-8A7E-F60167A62010}";

        [JsonConstructor]
        protected UserModuleAuthorizationNotification(int userId, IEnumerable<int> moduleIds, string topic = null) : base(topic)
        {
            // An int[] is kept as is and any other sequence is copied to an array once, so
            // ModuleIds is never a lazy query; a null moduleIds makes ToArray throw
            // ArgumentNullException.
            var moduleIdsArr = moduleIds as int[] ?? moduleIds.ToArray();

            this.UserId = userId;
            this.ModuleIds = moduleIdsArr;

            this.JsonifyMe();
        }

        public int UserId { get; private set; }

        public IEnumerable<int> ModuleIds { get; private set; }

        public static UserModuleAuthorizationNotification Parse(NotificationData data) => UnJsonify<UserModuleAuthorizationNotification>(data);

        public static UserModuleAuthorizationNotification Added(int userId, params int[] moduleIds) => new UserModuleAuthorizationNotification(userId, moduleIds, AddedTopic);

        public static UserModuleAuthorizationNotification Deleted(int userId, params int[] moduleIds) => new UserModuleAuthorizationNotification(userId, moduleIds, DeletedTopic);
    }
}
