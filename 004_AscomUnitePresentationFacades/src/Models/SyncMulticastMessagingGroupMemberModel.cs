/*
 * A plain id and call id pair for one multicast member, with no change notifications.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    public class SyncMulticastMessagingGroupMemberModel {
        #region Public Properties

        public int Id { get; set; }

        public string CallId { get; set; }

        #endregion
    }
}
