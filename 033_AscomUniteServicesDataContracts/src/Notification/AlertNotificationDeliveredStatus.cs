/*
 * Delivery outcome codes for an alert notification, sorted into classes by numeric range: 200 for
 * success, 3xx for temporary errors, 4xx for permanent errors and 1001 to 1007 for send-status
 * errors.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    public enum AlertNotificationDeliveredStatus
    {
        /// <summary>
        /// NotSet takes 0, the default of any enum field, so a status never assigned reads as
        /// NotSet, not Ok.
        /// </summary>
        NotSet = 0,
        #region OKClass
        Ok = 200,
        #endregion

        #region TemporaryErrorClass
        TryAgain = 300,
        // Deprecated ...
        TempNotAvailable = 301,
        Congestion = 320,
        #endregion

        #region PermanentErrorClass
        /// <summary>
        /// Values are explicit and sparse, so a new code must sit inside its class's range and
        /// existing numbers must not change, since a check may test by range.
        /// </summary>
        Error = 400,
        CommunicationError = 401,
        TransportError = 402,  // Deprecated ...
        MessageNotUnderstood = 410,
        AddressNotUnderstood = 411,
        DeleteNotPossible = 412,

        // Deprecated ...
        ServiceNotPermitted = 413,
        ServiceNotSupported = 414,
        LoginRequired = 415,
        AddresseeUnknown = 420,
        AddresseeAbsent = 421,
        AddressDiverted = 422,
        AddresseeNotReachable = 423,
        AddresseeDivertionFailed = 424,
        AddresseeNotConfigured = 425,
        AddresseeOffline = 426,
        DeletedTooOld = 430,
        DeletedRemotely = 431,
        SenderNotInNumberplan = 440,
        SenderNotPermitted = 441,
        DestinationNotInNumberplan = 442,
        #endregion

        #region SystemErrorsOfUN1.1.MU
        // Not specified in Unite Notifier RCS but required for mapping exceptions
        SendStatusCommunicationError = 1001,
        SendStatusTimeToLiveTimeout = 1002,
        SendStatusReplyTimeout = 1003,
        SendStatusUnsError = 1004,
        SendStatusUtpQueueFull = 1005,
        SendStatusSenderNotInUns = 1006,
        SendStatusDestinationNotInUns = 1007,
        #endregion
    }
}
