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

        ReservedObject
    }
}
