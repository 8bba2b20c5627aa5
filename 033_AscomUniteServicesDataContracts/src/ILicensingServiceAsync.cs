namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>Service interface that defines the Licensing service methods.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = Namespaces.UniteServiceNamespace, Name = "ILicensingService")]
    public interface ILicensingServiceAsync : IServiceMetadataAsync, IServiceBase
    {
        #region Operation contracts for async/await usage

        /// <summary>
        /// Return the licensed value for the given hub, software type, and feature.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        System.IAsyncResult BeginGetLicensedValue(string softwareType, string key, System.AsyncCallback callback, object asyncState);

        /// <summary>Ends the asynchronous request of the licensed value.</summary>
        System.Nullable<int> EndGetLicensedValue(System.IAsyncResult result);

        /// <summary>
        /// Return the licensed value for the given hub, software type, and feature and site.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        System.IAsyncResult BeginGetLicensedValueForSite(string softwareType, string key, int siteId, System.AsyncCallback callback, object asyncState);

        /// <summary>Ends the asynchronous request of the licensed value for a site.</summary>
        System.Nullable<int> EndGetLicensedValueForSite(System.IAsyncResult result);

        /// <summary>Import a license file.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidLicenseContentServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidLicenseSignatureServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidLicenseFormatServiceFault))]
        System.IAsyncResult BeginImportLicense(byte[] fileData, System.AsyncCallback callback, object asyncState);

        /// <summary>Ends the asynchronous import a license file.
        /// </summary>
        void EndImportLicense(System.IAsyncResult result);

        /// <summary>Request the licensed products in the system.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        System.IAsyncResult BeginGetLicensedProducts(System.AsyncCallback callback, object asyncState);

        /// <summary>End Request the licensed products in the system.
        /// </summary>
        System.Collections.Generic.IEnumerable<ProductDataContract> EndGetLicensedProducts(System.IAsyncResult result);

        /// <summary>
        /// Seeds the Licensing Service side ConsumedCount records.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        System.IAsyncResult BeginSeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts(System.AsyncCallback callback, object asyncState);

        /// <summary>End the seeding of the Licensing Service side ConsumedCount records.
        /// </summary>
        System.Collections.Generic.IEnumerable<ProductDataContract> EndSeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts(System.IAsyncResult result);

        /// <summary>Delete a license.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        System.IAsyncResult BeginDeleteLicense(int licenseId, System.AsyncCallback callback, object asyncState);

        /// <summary>End Delete a license.
        /// </summary>
        void EndDeleteLicense(System.IAsyncResult result);

        /// <summary>Assert if the license has an entry with the given key.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        System.IAsyncResult BeginAssertLicenseEntry(byte[] fileData, System.AsyncCallback callback, object asyncState);

        /// <summary>Ends asynchronous assert if the license has an entry with the given key.
        /// </summary>
        void EndAssertLicenseEntry(System.IAsyncResult result);

        /// <summary>
        /// Returns the locations condition information for the specified integration's associated hospital product, if any.
        /// Licensing is used to store LocationsCondition for each hospital product.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetLocationsConditionLicenseInfo(int integrationId, System.AsyncCallback callback, object asyncState);

        /// <summary>End returns the locations condition information for the specified integration's associated hospital product, if any.
        /// Licensing is used to store LocationsCondition for each hospital product.
        /// </summary>
        LocationLicenseDataContract EndGetLocationsConditionLicenseInfo(System.IAsyncResult result);

        /// <summary>
        /// Starts the validate-and-store call without a site. It maps to the
        /// "AssertLicenseEntryAndStoreConsumedCount" operation, which the synchronous contract
        /// documents as using siteId 0. Use the BySite pair below when the license data is mapped
        /// to a site. A LicenseValidationServiceFault is only raised when
        /// EndAssertLicenseEntryAndStoreConsumedCount is called. In that case nothing has been
        /// persisted, so a failed call may be retried without double counting.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        System.IAsyncResult BeginAssertLicenseEntryAndStoreConsumedCount(string softwareType, string licenseKey, int count, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Ends asynchronous AssertLicenseEntryAndStoreConsumedCount.
        /// </summary>
        void EndAssertLicenseEntryAndStoreConsumedCount(System.IAsyncResult result);

        /// <summary>
        /// Starts the site-specific validate-and-store call. WCF takes the operation name from the
        /// method name minus "Begin", so this must stay
        /// "AssertLicenseEntryAndStoreConsumedCountBySite" to match the Name given on the
        /// synchronous contract. A plain overload would not reach that operation, because this
        /// interface shares the wire contract "ILicensingService". The license entry is asserted
        /// first. If that fails, the LicenseValidationServiceFault is raised from the End call and
        /// no consumed count is stored. The check and the store run in one transaction on the
        /// service side. Counts are tracked per user, so the caller must keep them current or the
        /// licensed quantity can be exceeded.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        System.IAsyncResult BeginAssertLicenseEntryAndStoreConsumedCountBySite(string softwareType, string licenseKey, int count, int siteId, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Ends asynchronous AssertLicenseEntryAndStoreConsumedCountBySite.
        /// </summary>
        void EndAssertLicenseEntryAndStoreConsumedCountBySite(System.IAsyncResult result);

        #endregion Operation contracts for async/await usage
    }
}
