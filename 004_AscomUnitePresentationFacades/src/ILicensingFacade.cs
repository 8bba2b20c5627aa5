using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Licensing contract, which inherits the dialog and exception helpers of IFacadeBase.
    /// GetLicensedValue and GetLicensedValueForSite return a nullable int, so a null result must
    /// stay distinct from a licensed value of zero. The site-scoped overloads take siteId as an
    /// extra int and keep the same softwareType and key pair as the global ones. Only the mutating
    /// and seeding members accept an error callback.
    /// </summary>
    public interface ILicensingFacade : IFacadeBase
    {
        /// <summary>
        /// Imports a license into the system for use.
        /// </summary>
        /// <param name="fileData">The raw data from the imported license file.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task ImportLicense(byte[] fileData, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the licensed value for given key.
        /// </summary>
        /// <param name="softwareType">The software type for the license to look up (PatientTransport, LocationLicensing, RBAC, ...).</param>
        /// <param name="key">The key for the specific license we are looking up.</param>
        Task<int?> GetLicensedValue(string softwareType, string key);

        /// <summary>
        /// Gets the licensed value for given key and site.
        /// </summary>
        /// <param name="softwareType">The software type for the license to look up (PatientTransport, LocationLicensing, RBAC, ...).</param>
        /// <param name="key">The key for the specific license we are looking up.</param>
        Task<int?> GetLicensedValueForSite(string softwareType, string key, int siteId);

        /// <summary>
        /// Gets the list of licensed products from currently loaded licenses.
        /// </summary>
        Task<IEnumerable<LicensedProduct>> GetLicensedProducts();

        /// <summary>
        /// Determines if locations license utilization records are seeded which includes any inconsistent states and corrects them as well.  Gets the list of licensed products from currently loaded licenses.
        /// </summary>
        Task<IEnumerable<LicensedProduct>> SeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts(Func<Exception, bool> error = null);

        /// <summary>
        /// Deletes the license for the given ID.
        /// </summary>
        /// <param name="licenseId">The license id that needs to be removed.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task DeleteLicense(int licenseId, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the location license information.
        /// </summary>
        /// <param name="integrationsId">The integrations id.</param>
        /// <param name="error">The error.</param>
        /// <returns>Expires on and supported keys</returns>
        Task<LocationLicenseDataContract> GetLocationsConditionLicenseInfo(int integrationsId, Func<Exception, bool> error = null);

        /// <summary>
        /// Asserts the enough license entry counts for the given software type and license counts and stores their counts in Unite's database
        /// </summary>
        /// <param name="softwareType">The kind of software to be licensed</param>
        /// <param name="licenseKey">The license key for a given symbology</param>
        /// <param name="count">The number of licensed items for the given software type</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AssertLicenseEntryAndStoreConsumedCount(string softwareType, string licenseKey, int count, Func<Exception, bool> error = null);

        /// <summary>
        /// Asserts the enough license entry counts for the given software type and license counts and stores their counts in Unite's database for given site
        /// </summary>
        /// <param name="softwareType">The kind of software to be licensed</param>
        /// <param name="licenseKey">The license key for a given symbology</param>
        /// <param name="count">The number of licensed items for the given software type</param>
        /// <param name="siteId">Site the licensed items are at</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AssertLicenseEntryAndStoreConsumedCountBySite(string softwareType, string licenseKey, int count, int siteId, Func<Exception, bool> error = null);
    }
}
