namespace Ascom.Unite.Services.Exceptions
{
    /// <summary>
    /// Enumerates reasons of faults when teams are moved/deleted and the operation is not possible due to the team being in the search path of a work shift assignment.
    /// </summary>
    [System.Serializable]
    public enum TeamInUseReason
    {
        /// <summary>
        /// Thrown when the team is simply used in a work shift assignment.
        /// </summary>
        None,

        /// <summary>
        /// Thrown when the team is part of a work shift assignment.
        /// </summary>
        PartOfWorkShiftAssignment
    }
}
