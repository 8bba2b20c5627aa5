/*
 * States of a user in an Active Directory import, numbered 0 to 19 in declared order with Unknown
 * as the default. A second block starts at 100 and counts up by one. The aliases at the end share
 * the numbers of the states they name, so a value compares equal under either name, and ToString
 * returns one of those names, not necessarily the one that was assigned.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum SyncActiveDirectoryUserImportStateModel
    {
        Unknown,
        ReadyToImport,
        InProgress,
        Succeeded,
        Failed,
        FailedDeviceTypeLicenseCountReached,
        FailedUserCallIdAlreadyInUse,
        FailedUserWithCallIdHasNoDefaultDeviceType,
        PendingDelete,
        MarkedAsPendingDelete,
        FailedUserDeviceUpdateDeviceAddressInUse,
        FailedUserImportLicenseError,
        FailedUserNumericalUserIdAlreadyInUse,
        FailedUserNumericalUserIdMalformed,
        FailedUserPinMalformed,
        FailedUserSysAdminConflict,
        FailedUserSyncDelete,
        FailedUserCallIdCollideWithModulePrefix,
        MarkedAsPendingGroupFix,
        FailedUserDeviceTypeOnMultipleModules,
        /// <summary>
        /// Names another version's screens use for states this version doesn't have; nothing
        /// sets them.
        /// </summary>
        AccessRightsNotSet = 100,
        /// <summary>
        /// Counts on from 100, so CallIdCreated is 101 and UsernameAlreadyExist, the last, is 116;
        /// inserting a name here moves the ones below it.
        /// </summary>
        CallIdCreated,
        DeviceAndCallIdAlreadyExist,
        DeviceOverwritten,
        DeviceTypeNotValid,
        DeviceWithCallIdAlreadyExist,
        ImportFailedUserOrDeviceCallIdInvalid,
        ImportFailedUserOrDeviceCallIdInvalidCharacters,
        MessagingNumberNotSet,
        NotChecked,
        OrganizationsNotSet,
        SipIdNeeded,
        ThumbnailMissing,
        UserAndDeviceOverwritten,
        UserDisabled,
        UserOverwritten,
        UsernameAlreadyExist,

        /// <summary>
        /// Names another version's screens use for the states above.
        /// </summary>
        None = Unknown,
        /// <summary>
        /// CheckingOnActiveDirectoryPending and Success both equal ReadyToImport, 1, so a test for
        /// Success is also true for a state set as ReadyToImport.
        /// </summary>
        CheckingOnActiveDirectoryPending = ReadyToImport,
        Success = ReadyToImport,
        Importing = InProgress,
        ImportSuccess = Succeeded,
        ImportFailed = Failed,
        ImportFailedLicenseCountReached = FailedDeviceTypeLicenseCountReached,
        /// <summary>
        /// LicenseNeeded and ImportFailedLicenseCountReached are both 5, the device type license
        /// count state.
        /// </summary>
        LicenseNeeded = FailedDeviceTypeLicenseCountReached,
        ImportFailedCallIdAlreadyInUse = FailedUserCallIdAlreadyInUse,
        CallIdAlreadyExist = FailedUserCallIdAlreadyInUse,
        ImportFailedCallIdCollideWithModulePrefix = FailedUserCallIdCollideWithModulePrefix,
        ImportFailedUserDeviceUpdateDeviceAddressInUse = FailedUserDeviceUpdateDeviceAddressInUse,
        ImportFailedUserLicenseError = FailedUserImportLicenseError,
        ImportFailedUserNumericalUserIdAlreadyInUse = FailedUserNumericalUserIdAlreadyInUse,
        NumericalUserIdAlreadyExist = FailedUserNumericalUserIdAlreadyInUse,
        ImportFailedUserNumericalUserIdMalformed = FailedUserNumericalUserIdMalformed,
        ImportFailedUserPinMalformed = FailedUserPinMalformed,
        PinIsNotValid = FailedUserPinMalformed
    }
}
