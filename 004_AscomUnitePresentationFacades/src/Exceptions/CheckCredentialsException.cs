/*
 * Exception for credential checks that records whether validation failed and carries optional
 * extended information.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Exceptions
{
    /// <summary>
    /// Exception for reporting problems when checking the users credentials.
    /// </summary>
    public class CheckCredentialsException : Exception
    {
        public CheckCredentialsException(string message, string extendedInformation, Exception innerException = null) 
            : base(message, innerException)
        {
            // Ordinary failures are not validation failures. A null extendedInformation becomes an
            // empty string, so ExtendedInformation is never null.
            ValidationFailed = false;
            ExtendedInformation = extendedInformation ?? string.Empty;
        }

        /// <summary>
        /// Factory for the validation-failed case; it passes no extended information, so
        /// ExtendedInformation is empty.
        /// </summary>
        public static CheckCredentialsException ValidationFailedException(string message)
        {
            return new CheckCredentialsException(message, null)
            {
                ValidationFailed = true
            };
        }

        public bool ValidationFailed { get; private set; }

        public string ExtendedInformation { get; }
    }
}
