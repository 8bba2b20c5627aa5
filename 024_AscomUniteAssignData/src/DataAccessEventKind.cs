namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// Kind of a data access event; Begin, End and ExceptionRaised are other names of the first three.
    /// </summary>
    public enum DataAccessEventKind
    {
        AccessStarted,
        AccessCompleted,
        AccessFailed,
        Begin = AccessStarted,
        End = AccessCompleted,
        ExceptionRaised = AccessFailed
    }
}
