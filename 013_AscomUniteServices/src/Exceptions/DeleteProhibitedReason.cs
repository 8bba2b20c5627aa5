namespace Ascom.Unite.Services.Exceptions
{
    /// <summary>
    /// Enumerates reasons of faults when an object (location or team) cannot be deleted.
    /// </summary>
    [System.Serializable]
    public enum DeleteProhibitedReason
    {
        /// <summary>
        /// Zero value, used when no specific reason applies.
        /// </summary>
        None,

        ApplicationDoesNotAllowDelete,

        ApplicationLinkedDeleteNotWorking,

        ReservedObject,

        /// <summary>
        /// Same values as ApplicationDoesNotAllowDelete (a data link forbids the delete) and ReservedObject.
        /// </summary>
        DeleteRelationNotAllowed = ApplicationDoesNotAllowDelete,

        DeleteNotAllowedStatedInDataLink = ApplicationDoesNotAllowDelete,

        ObjectWasReferencedInAnotherTable = ReservedObject
    }
}
