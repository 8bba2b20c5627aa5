namespace Ascom.Unite.Services.Exceptions
{
    /// <summary>
    /// Enumerates operations that may cause a location that is marked as in use to be harmed.
    /// </summary>
    [System.Serializable]
    public enum LocationInUseOperation
    {
        /// <summary>
        /// Thrown when the fault is related to an unknow operation.
        /// </summary>
        None,

        /// <summary>
        /// Thrown when a deletion is forbidden.
        /// </summary>
        LocationDelete,

        /// <summary>
        /// Thrown when a move is forbidden.
        /// </summary>
        LocationMove,

        /// <summary>
        /// Thrown when an addition to organization is forbidden.
        /// </summary>
        LocationAddToOrganization,

        /// <summary>
        /// Thrown when a removal from organization is forbidden.
        /// </summary>
        LocationRemoveFromOrganization,

        /// <summary>
        /// Thrown when a clearance from organizations is forbidden.
        /// </summary>
        LocationClearFromOrganizations,

        /// <summary>
        /// Thrown when a clearance and addition to organizations is forbidden.
        /// </summary>
        LocationClearAndAddToOrganizations,

        /// <summary>
        /// Same value as LocationDelete.
        /// </summary>
        Delete = LocationDelete,

        Deletion = LocationDelete
    }
}
