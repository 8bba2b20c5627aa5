namespace Ascom.Unite.Services.Exceptions
{
    /// <summary>
    /// Enumerates reasons of faults when a device/address combination is used in an operation that would result in an invalid state.
    /// </summary>
    [System.Serializable]
    public enum DeviceAddressInUseReason
    {
        /// <summary>
        /// Not used.
        /// </summary>
        None,

        /// <summary>
        /// Thrown when a device/address combination is part of a messaging group at removal.
        /// </summary>
        PartOfMessagingGroup,

        /// <summary>
        /// Thrown when a device/address combination is part of a work shift assignment at removal.
        /// </summary>
        PartOfWorkShiftAssignment,

        /// <summary>
        /// Thrown when a device/address combination is part of an organization at removal.
        /// </summary>
        PartOfOrganization,

        /// <summary>
        /// Thrown when CallId is not unique.
        /// </summary>
        CallIdNotUnique,

        /// <summary>
        /// Thrown when device/address combination is the main device of a user at removal.
        /// </summary>
        UserMainDevice
    }
}
