using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    ///     Wrapper class for Licensing Facade to access its singleton instance.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LicensingFacade
    {
        /// <summary>
        /// Settable so another implementation, for example a test double, can replace the default.
        /// </summary>
        private static ILicensingFacade instance;

        public static ILicensingFacade Instance
        {
            // Lazily creates the web facade on first read. This is not thread-safe, so concurrent
            // first reads may each create one.
            get => instance ?? (instance = new LicensingFacadeWeb());
            set => instance = value;
        }
    }
}
