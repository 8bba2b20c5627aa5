using System;
using Ascom.Unite.Presentation.Facades.Exceptions;

namespace Ascom.Unite.Assign.Data.Login
{
    /// <summary>
    /// Outcome of <see cref="UniteFacade.LoginAsync"/>; converts to true when no check failed and
    /// no exception is carried. A credentials exception brings its validation flag and texts.
    /// </summary>
    public class LoginResult
    {
        private readonly Exception exception;

        public LoginResult(bool validationFailed, bool accessRightsFailed, bool communicationFailed, bool unitMembershipFail, Exception exception, DateTime? blockTime)
        {
            var credentialsException = exception as CheckCredentialsException;
            this.exception = exception;
            ValidationFailed = validationFailed || credentialsException?.ValidationFailed == true;
            AccessRightsFailed = accessRightsFailed;
            CommunicationFailed = communicationFailed;
            UnitMembershipFail = unitMembershipFail;
            Information = exception?.Message;
            ExtendedInformation = credentialsException != null ? credentialsException.ExtendedInformation : exception?.ToString();
            BlockTime = blockTime;
        }

        /// <summary>
        /// Username or password not accepted.
        /// </summary>
        public bool ValidationFailed { get; }

        /// <summary>
        /// The user lacks the rights to run the application.
        /// </summary>
        public bool AccessRightsFailed { get; }

        /// <summary>
        /// The server could not be reached or failed.
        /// </summary>
        public bool CommunicationFailed { get; }

        /// <summary>
        /// No unit the user may assign in has a usable assignment area.
        /// </summary>
        public bool UnitMembershipFail { get; }

        /// <summary>
        /// Local time until which the user is blocked, when blocked.
        /// </summary>
        public DateTime? BlockTime { get; }

        public string Information { get; }

        public string ExtendedInformation { get; }

        public static implicit operator bool(LoginResult result) =>
            result != null && result.exception == null && !result.ValidationFailed && !result.AccessRightsFailed && !result.CommunicationFailed
            && !result.UnitMembershipFail && !result.BlockTime.HasValue;
    }
}
