namespace Ascom.Unite.Presentation.Controls.Models
{
    /// <summary>
    /// State shown by FeedbackUserControl. Hidden is the default (zero) value; the names after
    /// Obs are other names callers use for the states above them.
    /// </summary>
    public enum FeedbackType
    {
        Hidden,
        None,
        Pending,
        Error,
        Information,
        Warning,
        InformationWarning,
        Success,
        Ok,
        Obs,

        Info = Information,
        OK = Ok,
        Failure = Error,
        Stop = Error,
        Negative = Error,
        ServiceIssue = Error,
        Exclamation = Warning,
        Changed = Warning,
        Progress = Pending,
        InProgress = Pending,
        Idle = None,
        NoFeedback = None,
        Default = None,
        Unknown = None
    }
}
