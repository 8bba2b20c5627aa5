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
        FailedUserDeviceTypeOnMultipleModules
    }
}
