/*
 * Lists delivery outcome codes for an alert, grouped by numeric range. 200 is Ok, and 300 to 320
 * are retry and congestion conditions. 400 to 442 are errors about communication, the message, the
 * addressee, deletion or the number plan, and 1001 to 1007 are SendStatus conditions. The values
 * have gaps, so they cannot be treated as a continuous range.
 */
namespace Ascom.Unite.Services.Data.Models
{
    public enum AlertDeliveryStatus
    {
        Ok = 200,
        TryAgain = 300,
        TempNotAvailable = 301,
        Congestion = 320,
        Error = 400,
        CommunicationError = 401,
        TransportError = 402,
        MessageNotUnderstood = 410,
        AddressNotUnderstood = 411,
        DeleteNotPossible = 412,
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
        SendStatusCommunicationError = 1001,
        SendStatusTimeToLiveTimeout = 1002,
        SendStatusReplyTimeout = 1003,
        SendStatusUnsError = 1004,
        SendStatusUtpQueueFull = 1005,
        SendStatusSenderNotInUns = 1006,
        SendStatusDestinationNotInUns = 1007
    }
}
