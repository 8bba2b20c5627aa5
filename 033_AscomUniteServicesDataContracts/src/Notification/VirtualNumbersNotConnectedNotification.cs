/*
 * Reports a failure for one user and a list of numbers under a single exception topic. Exception
 * builds the message, the constructor stores the values and calls JsonifyMe, and Parse rebuilds it
 * from JSON.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class VirtualNumbersNotConnectedNotification : EntityNotificationBase
    {
        public const string ExceptionTopic = "VirtualNumbersNotConnectedNotificationException 59FDC00B-316C-4DF5-BD57-B103A1F5E487";

        /// <summary>
        /// Values are fixed from 900 to 908. ErrorCode is stored as a plain int, so casting it back
        /// to this enum gives a named member only for values in that range.
        /// </summary>
        public enum ErrorCodes
        {
            SetDefaultNumberError = 900,
            ExtensionNotFoundError = 901,
            UnexpectedLogonError = 902,

            ShiftActivationUnassignedNumberError = 903,
            ShiftActivationSetDefaultNumberError = 904,
            ShiftActivationAssociateRoleNumberError = 905,
            ShiftActivationUnexpectedError = 906,
            ExtensionNotFoundLogoutError = 907,
            UnexpectedLogoutError = 908
        }

        [JsonConstructor]
        protected VirtualNumbersNotConnectedNotification(int userId, List<string> numbers, int errorCode, string topic = null)
            : base(topic)
        {
            this.UserId = userId;
            // The list is stored as given, not copied, so the caller and the message share it,
            // including a null.
            this.Numbers = numbers;
            this.ErrorCode = errorCode;

            this.JsonifyMe();
        }

        public int UserId { get; private set; }

        public List<string> Numbers { get; private set; }

        public int ErrorCode { get; private set; }

        public static VirtualNumbersNotConnectedNotification Parse(NotificationData data)
        {
            return UnJsonify<VirtualNumbersNotConnectedNotification>(data);
        }

        public static VirtualNumbersNotConnectedNotification Exception(int userId, List<string> numbers, int errorCode)
        {
            return new VirtualNumbersNotConnectedNotification(userId, numbers, errorCode, ExceptionTopic);
        }
    }
}
