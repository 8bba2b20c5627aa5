namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Values are implicit by position, and the failure reasons are spread among the pending states
    /// instead of grouped together, so a range check on the numbers cannot pick out failures.
    /// Unknown is the default.
    /// </summary>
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
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        AccessRightsNotSet,
        CallIdAlreadyExist,
        CallIdCreated,
        CheckingOnActiveDirectoryPending,
        DeviceAndCallIdAlreadyExist,
        DeviceOverwritten,
        DeviceTypeNotValid,
        DeviceWithCallIdAlreadyExist,
        ImportFailed,
        ImportFailedCallIdAlreadyInUse,
        ImportFailedCallIdCollideWithModulePrefix,
        ImportFailedLicenseCountReached,
        ImportFailedUserDeviceUpdateDeviceAddressInUse,
        ImportFailedUserLicenseError,
        ImportFailedUserNumericalUserIdAlreadyInUse,
        ImportFailedUserNumericalUserIdMalformed,
        ImportFailedUserOrDeviceCallIdInvalid,
        ImportFailedUserOrDeviceCallIdInvalidCharacters,
        ImportFailedUserPinMalformed,
        ImportSuccess,
        Importing,
        LicenseNeeded,
        MessagingNumberNotSet,
        None,
        NotChecked,
        NumericalUserIdAlreadyExist,
        OrganizationsNotSet,
        PinIsNotValid,
        SipIdNeeded,
        Success,
        ThumbnailMissing,
        UserAndDeviceOverwritten,
        UserDisabled,
        UserOverwritten,
        UsernameAlreadyExist
    }
}
