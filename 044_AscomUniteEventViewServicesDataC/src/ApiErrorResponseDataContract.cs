using System.Collections.Generic;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Common error reply. ErrorType holds one of the KnownError codes; Data starts empty rather
    /// than null.
    /// </summary>
    public class ApiErrorResponseDataContract
    {
        public string Message { get; set; }

        public int ErrorType { get; set; }

        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Integer codes for ErrorType; existing values must not be renumbered.
        /// </summary>
        public class KnownError
        {
            public const int LicenseValidation = 1;
            public const int UpdateConflict = 2;
            public const int ServiceNotFullyStarted = 3;
        }
    }

    /// <summary>
    /// ErrorType codes as the client handles them: a refused business rule (licence) or a
    /// concurrent update; same values as <see cref="ApiErrorResponseDataContract.KnownError"/>.
    /// </summary>
    public static class ApiErrorTypeEnumContract
    {
        public const int BusinessRuleFailure = ApiErrorResponseDataContract.KnownError.LicenseValidation;
        public const int ConcurrencyFailure = ApiErrorResponseDataContract.KnownError.UpdateConflict;
    }
}
