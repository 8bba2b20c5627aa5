namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Sync active directory user import state designation.
    /// </summary>
    [DataContract]
    public enum SyncActiveDirectoryUserImportStateDataContract
    {
        /// <summary>
        /// The unknown.
        /// </summary>
        [EnumMember]
        Unknown,

        /// <summary>
        /// The ready to import.
        /// </summary>
        [EnumMember]
        ReadyToImport,

        /// <summary>
        /// The in progress.
        /// </summary>
        [EnumMember]
        InProgress,

        /// <summary>
        /// The succeeded.
        /// </summary>
        [EnumMember]
        Succeeded,

        /// <summary>
        /// The failed.
        /// </summary>
        [EnumMember]
        Failed,

        /// <summary>
        /// The failed device type license count reached.
        /// </summary>
        [EnumMember]
        FailedDeviceTypeLicenseCountReached,

        /// <summary>
        /// The Callid was already in use when processing a user
        /// </summary>
        [EnumMember]
        FailedUserCallIdAlreadyInUse,

        /// <summary>
        /// The Device Type was not set during an Update of the User
        /// </summary>
        [EnumMember]
        FailedUserWithCallIdHasNoDefaultDeviceType,

        /// <summary>
        /// Only here for backward compatibillity - can be removed when MarkedAsPendingDelete from UniteCM is removed
        /// Corresponds to login saying DeviceType not present in device type list
        /// </summary>
        [EnumMember]
        PendingDelete,

        /// <summary>
        /// <para>Active Directory User was not found during sync</para>
        /// </summary>
        [EnumMember]
        MarkedAsPendingDelete,

        /// <summary>
        /// DeviceAddress was already in use for a particular module - used for Mobile DECT users
        /// </summary>
        [EnumMember]
        FailedUserDeviceUpdateDeviceAddressInUse,

        /// <summary>
        /// Licence failed, as too many users requested to use the same DeviceType
        /// </summary>
        [EnumMember]
        FailedUserImportLicenseError,

        /// <summary>
        /// Numerical UserId supplied by Sync was already in use
        /// </summary>
        [EnumMember]
        FailedUserNumericalUserIdAlreadyInUse,

        /// <summary>
        /// Numerical UserId supplied by Sync was not a number
        /// </summary>
        [EnumMember]
        FailedUserNumericalUserIdMalformed,

        /// <summary>
        /// Pin supplied by Sync was not a number
        /// </summary>
        [EnumMember]
        FailedUserPinMalformed,

        /// <summary>
        /// Attempt to add/Modify System Administrator failed as it conflicted with an existing System Administrator entry
        /// </summary>
        [EnumMember]
        FailedUserSysAdminConflict,

        /// <summary>
        /// A Sync Delete failed
        /// </summary>
        [EnumMember]
        FailedUserSyncDelete,

        /// <summary>
        /// A sync failed as user attempted to partially overlap the Unite local module prefix range - overlaps are allowed for other modules but not us
        /// </summary>
        [EnumMember]
        FailedUserCallIdCollideWithModulePrefix,

        /// <summary>
        /// Although the user has been marked as "done" we still intend to let the module to fix the group membership background process
        /// Temporary - will be removed after upgrade
        /// </summary>
        [EnumMember]
        MarkedAsPendingGroupFix,

        /// <summary>
        /// The user device types imported by Sync are assigned to more than one Unite module, Sync can only support one module per user device assignment at a given point in time.
        /// </summary>
        [EnumMember]
        FailedUserDeviceTypeOnMultipleModules,

        /// <summary>
        /// Names the server parts use: a user not imported yet is ready to import; a delete
        /// marked by hand, not by the automatic sync, is marked as pending delete.
        /// </summary>
        [EnumMember]
        NotImported = ReadyToImport,

        [EnumMember]
        PendingManualDelete = MarkedAsPendingDelete,

        [EnumMember]
        PendingGroupFix = MarkedAsPendingGroupFix,
    }
}
