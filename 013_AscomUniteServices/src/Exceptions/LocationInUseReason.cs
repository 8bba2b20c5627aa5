namespace Ascom.Unite.Services.Exceptions
{
    /// <summary>
    /// Enumerates reasons of faults when locations are moved/deleted and the operation is not possible due to the location being in the search path of a location condition.
    /// </summary>
    [System.Serializable]
    public enum LocationInUseReason
    {
        /// <summary>
        /// Thrown when the location is simply used in a condition.
        /// </summary>
        None,

        /// <summary>
        /// Thrown when the location is used in an active condition.
        /// </summary>
        LocationConditions,

        /// <summary>
        /// Thrown when the location is used in an enabled condition.
        /// </summary>
        EnabledLocationConditions,

        /// <summary>
        /// Same values as LocationConditions and EnabledLocationConditions; Reserved marks a tree held by enabled conditions.
        /// </summary>
        Exists = LocationConditions,

        ExistsEnabled = EnabledLocationConditions,

        Reserved = EnabledLocationConditions
    }
}
