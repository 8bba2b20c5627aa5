/*
 * Maps notificationResponse: a required ResponseId and a user action.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "notificationResponse")]
    public class NotificationResponse : Usp
    {
        [AsapString(MaxLength = 255, Required = true)]
        public string ResponseId { get; set; }

        /// <summary>
        /// NotSet is the zero value and default, followed by Accept, Reject, Undo and Cancel.
        /// </summary>
        public enum UserActionType
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)]
            NotSet,
            Accept,
            Reject,
            Undo,
            Cancel,
        }

        [AsapEnum()]
        public UserActionType UserAction { get; set; }
    }
}
