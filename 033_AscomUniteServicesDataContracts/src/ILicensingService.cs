namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>Service interface that defines the licensing service methods.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = Namespaces.UniteServiceNamespace)]
    public interface ILicensingService : IServiceMetadata, IServiceBase, IServiceSupervision
    {
        #region operational methods

        /// <summary>
        /// Return the licensed value for the given hub, software type, and feature and site.
        /// </summary>
        [System.ServiceModel.OperationContract(Name = "GetLicensedValueForSite")]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Nullable<int> GetLicensedValue(string softwareType, string key, int siteId);

        /// <summary>
        /// Return the licensed value for the given hub, software type, and feature.
        /// </summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Nullable<int> GetLicensedValue(string softwareType, string key);

        /// <summary>Used to import a license file.</summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.InvalidLicenseContentServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.InvalidLicenseSignatureServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.InvalidLicenseFormatServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireClaim("urn:claim:unite/service", "Licensing", false)]
        void ImportLicense(byte[] fileData);

        /// <summary>Used to get the list of licensed products.</summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<ProductDataContract> GetLicensedProducts();

        /// <summary>Used to delete the license.</summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireClaim("urn:claim:unite/service", "Licensing", false)]
        void DeleteLicense(int licenseId);

        /// <summary>Used to assert if the license has an entry with the given key.</summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        void AssertLicenseEntry(string softwareType, string key, int count, int siteId);

        /// <summary>Used to assert if the license allows the given quantity for the given value.</summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        void AssertLicenseEqualsTo(string softwareType, string key, int count, int siteId);

        /// <summary>Used to assert if the license allows the given quantity for the given value.</summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        void AssertLicenseQuantity(string softwareType, string key, int count, int siteId);

        /// <summary>
        /// Stores the specified consumed count into persistence.
        ///  This method does not validate the license.
        ///  Applications which need to validate licenses and store consumed count data into
        ///  persistence should call one of the 'AssertLicenseEntryAndStoreConsumedCount*' methods for best results.
        /// </summary>
        /// <param name="siteId"> The Site Id mapped to the license data if applicable.</param>
        [System.ServiceModel.OperationContract(Name = "StoreConsumedCountBySite")]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        void StoreConsumedCount(string softwareType, string licenseKey, int count, int siteId);

        /// <summary>
        /// Stores the specified consumed count into persistence.
        ///  This method does not validate the license.
        ///  Applications which need to validate licenses and store consumed count data into
        ///  persistence should call one of the 'AssertLicenseEntryAndStoreConsumedCount*' methods for best results.
        /// </summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        void StoreConsumedCount(string softwareType, string licenseKey, int count);

        /// <summary>
        /// Calls AssertLicenseEntry with the specfied arguments and stores the consumed count to persistence using StoreConsumedCount.
        /// If the license validation fails, no persistence action occurs and the validation failure exception is propagated
        /// to the caller.
        /// The license validation and persistence are performed in a single transaction, ensuring validation
        /// always passes before storing data to persistence.
        /// </summary>
        /// <remarks>
        /// The Consumed Count value stored in persistence are tracked on a per user basis.
        /// Applications that validate consumed counts against the licensed quantity must ensure the
        /// consumed count data is up to date and is in sync with its backend data source, if applicable.
        /// The licensed quantity may be exceeded if the consumed count is not kept up to date.
        /// </remarks>
        /// <param name="siteId">The Site Id mapped to the license data if applicable.</param>
        [System.ServiceModel.OperationContract(Name = "AssertLicenseEntryAndStoreConsumedCountBySite")]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        void AssertLicenseEntryAndStoreConsumedCount(string softwareType, string licenseKey, int count, int siteId);

        /// <summary>
        /// Calls AssertLicenseEntry with the specfied arguments and stores the consumed count to persistence using StoreConsumedCount.
        /// If the license validation fails, no persistence action occurs and the validation failure exception is propagated
        /// to the caller.
        /// The license validation and persistence are performed in a single transaction, ensuring validation
        /// always passes before storing data to persistence.
        /// siteId argument is set to 0 for non-applicable use cases.
        /// </summary>
        /// <remarks>
        /// The Consumed Count value stored in persistence are tracked on a per user basis.
        /// Applications that validate consumed counts against the licensed quantity must ensure the
        /// consumed count data is up to date and is in sync with its backend data source, if applicable.
        /// The licensed quantity may be exceeded if the consumed count is not kept up to date.
        /// </remarks>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        void AssertLicenseEntryAndStoreConsumedCount(string softwareType, string licenseKey, int count);

        /// <summary>
        /// Seeds the Licensing Service side ConsumedCount records for all licenses with licensed UtilizationType but do not
        ///  yet have ConsumedCount records.
        ///  Returns all the licensed products mapped to the hub.
        ///  Due to the complex interaction between the IEE licensing service data and its database data needed for initializing 
        ///  consumption records, any service calls to the licensing service within the consumer of this service needed to perform the
        ///  seed would need to be made afterwards this service has completed its seed so that the consumer would get the correct data
        ///  after the seed operation, such as refreshing Licensing Service client side caches.
        ///  This method should only be called during system setups (System_Initialize) and software upgrades; callers should ensure data
        ///  races are not possible by implementing appropriate synchronization measures.
        ///  Throws ServiceFault on any exception within this service.
        /// </summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireClaim("urn:claim:unite/service", "Licensing", false)]
        System.Collections.Generic.IEnumerable<ProductDataContract> SeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts();

        /// <summary>
        /// Returns the locations condition information for the specified integration's associated hospital product, if any.
        /// Licensing is used to store LocationsCondition for each hospital product.
        /// </summary>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.ServiceFault))]
        [System.ServiceModel.FaultContract(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [Ascom.Unite.Services.Authorization.RequireClaim("urn:claim:unite/service", "Metadata", false)]
        LocationLicenseDataContract GetLocationsConditionLicenseInfo(int integrationId);

        #endregion
    }
}
