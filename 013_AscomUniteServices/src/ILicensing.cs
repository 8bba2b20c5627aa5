namespace Ascom.Unite.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// The Licensing.
    /// </summary>
    public interface ILicensing
    {
        /// <summary>
        /// The nullable return allows an entry without a value. The second overload takes the site
        /// explicitly, as the other siteId overloads do.
        /// </summary>
        int? GetLicenseEntryValue(string softwareType, string key);
        int? GetLicenseEntryValue(string softwareType, string key, int siteId);

        /// <summary>
        /// Validates the license entry for the specified software type and site.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="siteId">
        /// The site identifier.
        /// </param>
        /// <returns>
        /// <c>true</c> if license found matching software type and site identifier; otherwise, <c>false</c>.
        /// </returns>
        bool ValidateLicenseEntry(string softwareType, int siteId);

        /// <summary>
        /// Determines whether the license entry exists that fulfills the passed comparer.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="comparer">
        /// The comparer.
        /// </param>
        /// <returns>
        /// <c>true</c>, when licence exits.
        /// </returns>
        bool ValidateLicenseEntry(string softwareType, string key, Func<int, bool> comparer);

        /// <summary>
        /// Determines whether the license entry exists that fulfills the passed comparer.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="comparer">
        /// The comparer.
        /// </param>
        /// <param name="siteId">
        /// The site identifier.
        /// </param>
        /// <returns>
        /// <c>true</c>, when licence exits.
        /// </returns>
        bool ValidateLicenseEntry(string softwareType, string key, Func<int, bool> comparer, int siteId);

        /// <summary>
        /// Gets a value indicating whether the license has been configured to not consume utilization records.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// If <code>true</code> then the site does not consume utilization records, otherwise, <code>false</code>.
        /// </returns>
        bool ValidateLicenseEntry(string softwareType, string key);

        /// <summary>
        /// Asserts the license entry exists that fulfills the passed comparer.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="comparer">
        /// The comparer.
        /// </param>
        /// <exception cref="UnauthorizedAccessException">
        /// Thrown when the site id cannot be resolved from license or operation contract.
        /// </exception>
        /// <exception cref="LicenseScopeException">
        /// Thrown when licence does not exist.
        /// </exception>
        void AssertLicenseEntry(string softwareType, string key, Func<int, bool> comparer);

        /// <summary>
        /// Asserts the license entry exists that fulfills the passed comparer.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="comparer">
        /// The comparer.
        /// </param>
        /// <param name="siteId">
        /// The site identifier.
        /// </param>
        /// <exception cref="UnauthorizedAccessException">
        /// Thrown when the site id cannot be resolved from license or operation contract.
        /// </exception>
        /// <exception cref="LicenseScopeException">
        /// Thrown when licence does not exist.
        /// </exception>
        void AssertLicenseEntry(
            string softwareType,
            string key,
            Func<int, bool> comparer,
            int siteId);

        /// <summary>
        /// Asserts the license entry exists.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <exception cref="UnauthorizedAccessException">
        /// Thrown when the site id cannot be resolved from license or operation contract.
        /// </exception>
        /// <exception cref="LicenseScopeException">
        /// Thrown when licence does not exist.
        /// </exception>
        void AssertLicenseEntry(
            string softwareType,
            string key);

        /// <summary>
        /// Asserts the license entry exists.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        /// <exception cref="UnauthorizedAccessException">
        /// Thrown when the site id cannot be resolved from license or operation contract.
        /// </exception>
        /// <exception cref="LicenseScopeException">
        /// Thrown when licence does not exist.
        /// </exception>
        void AssertLicenseEntry(
            string softwareType,
            string key,
            int count);

        /// <summary>
        /// Asserts the license entry exists.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        /// <param name="siteId">
        /// The site identifier.
        /// </param>
        /// <exception cref="UnauthorizedAccessException">
        /// Thrown when the site id cannot be resolved from license or operation contract.
        /// </exception>
        /// <exception cref="LicenseScopeException">
        /// Thrown when licence does not exist.
        /// </exception>
        /// <remarks>
        /// count is required for the hardware module communication softwaretype.
        /// </remarks>
        void AssertLicenseEntry(
            string softwareType,
            string key,
            int count,
            int siteId);

        /// <summary>
        /// Imports the license from specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        void ImportLicense(string path);

        /// <summary>
        /// Imports the license from specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        void ImportLicense(byte[] data);

        /// <summary>
        /// Imports the license from specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        void ImportLicense(Stream stream);

        /// <summary>
        /// Gets the licensed products.
        /// </summary>
        /// <returns>
        /// One ore multiple <see cref="ProductDataContract" />.
        /// </returns>
        /// <value>A read-only collection of ProductDataContract objects.</value>
        IEnumerable<ProductDataContract> GetLicensedProducts();

        /// <summary>
        /// Gets the license utilization records
        /// </summary>
        /// <returns>
        /// A read-only collection of LicenseUtilizationRecordDataContract objects.
        /// </returns>
        IEnumerable<LicenseUtilizationRecordDataContract> GetLicenseUtilizationRecords();

        /// <summary>
        /// Deletes the license.
        /// </summary>
        /// <param name="licenseId">The license id.</param>
        void DeleteLicense(int licenseId);

        /// <summary>
        /// Stores the count of consumed licenses that belong to the terms license key and site id.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="licenseKey">
        /// The license key.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        /// <param name="siteId">
        /// The site identifier.
        /// </param>
        void StoreConsumedCount(string softwareType, string licenseKey, int count, int siteId);

        /// <summary>
        /// Stores the count of consumed licenses that belong to the terms license key and the siteId from <see cref="ISecurityContext"/> to be resolved.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="licenseKey">
        /// The license key.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        void StoreConsumedCount(string softwareType, string licenseKey, int count);

        /// <summary>
        /// Ensures that the license entry is present, checks whether <paramref name="count"/> can be added and stores it into persistent medium.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="licenseKey">
        /// The licence Key.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        /// <param name="siteId">
        /// The site id.
        /// </param>
        void AssertLicenseEntryAndStoreConsumedCount(string softwareType, string licenseKey, int count, int siteId);

        /// <summary>
        /// Ensures that the license entry is present, checks whether <paramref name="count"/> can be added and stores it into persistent medium
        /// The site id will be used as resolved from <see cref="ISecurityContext"/>.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="licenseKey">
        /// The licence Key.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        void AssertLicenseEntryAndStoreConsumedCount(string softwareType, string licenseKey, int count);

        /// <summary>
        /// Gets the license entry.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="licenseKey">
        /// The license key.
        /// </param>
        /// <param name="siteId">
        /// The site identifier.
        /// </param>
        /// <returns>
        /// If available, the matching license entry for this site and license key.
        /// </returns>
        LicenseEntryDataContract GetLicenseEntry(string softwareType, string licenseKey, int siteId);

        /// <summary>
        /// Gets the license entry.
        /// </summary>
        /// <param name="softwareType">
        /// Type of the software.
        /// </param>
        /// <param name="licenseKey">
        /// The license key.
        /// </param>
        /// <returns>
        /// If available, the matching license entry for this site and license key.
        /// </returns>
        LicenseEntryDataContract GetLicenseEntry(string softwareType, string licenseKey);
    }
}
