namespace Ascom.Unite.Presentation.ServiceFaults
{
    /// <summary>
    /// Kind of a shown fault. NotifyServiceFaultControl shows Error, Warning and Information; the
    /// other names callers use stand for one of those three.
    /// </summary>
    public enum ServiceFaultKind
    {
        Error,
        Warning,
        Information,

        Generic = Error,
        System = Error,
        CriticalError = Error,
        ConnectionFailed = Error,
        ClientError = Error,
        Internal = Error,
        WritingError = Error,
        Validation = Warning,
        Info = Information,
        FriendlyInformation = Information,
        Normal = Information
    }
}
