namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>Service interface that defines the patient information service operations.</summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = Ascom.Unite.Services.DataContracts.Namespaces.UniteServiceNamespace)]
    public interface IPatientInformationService : IServiceSupervision, IServiceBase
    {
        # region operational methods

        /// <summary>Called to get the synchronization status of the Patient cache.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        PatientInformationCacheSyncStatusEnumDataContract GetPatientCacheStatus();

        /// <summary>Called to get patient information by locationIds.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> GetPatientInformationForAdmittedLocations(System.Collections.Generic.IEnumerable<int> locationIds);

        /// <summary>Called to get patient information by locationIds, limiting response to entries matching locations in the caller's organizations.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> GetPatientInformationForAdmittedLocationsOwnOrganizations(System.Collections.Generic.IEnumerable<int> locationIds);

        /// <summary>Return PatientInformations from the list of ids</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> GetPatientInformation(System.Collections.Generic.IEnumerable<string> ids);

        /// <summary>Return PatientInformations with PatientIDs in the specified PatientID list.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> GetPatientInformationByPatientId(System.Collections.Generic.IEnumerable<string> patientIds);

        /// <summary>Return PatientInformations with core badge ids in the specified BadgeId list.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> GetPatientInformationByBadgeId(System.Collections.Generic.IEnumerable<string> badgeIds);

        /// <summary>Return PatientDemogaphics with PatientIDs in the specified PatientID list.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> GetPatientDemographicsByPatientId(System.Collections.Generic.IEnumerable<string> patientIds);

        /// <summary>Return PatientDemogaphics with badge ids in the specified BadgeId list.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> GetPatientDemographicsByBadgeId(System.Collections.Generic.IEnumerable<string> badgeIds);

        /// <summary>Return PatientDemographics with the LocationUIDs in the specified locationIds.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> GetPatientDemographicsForAdmittedLocations(System.Collections.Generic.IEnumerable<int> locationIds);

        /// <summary>Return PatientDemographics with LocationUIDs in the list of locationIds, limiting response to entries matching locations in the caller's organizations.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> GetPatientDemographicsForAdmittedLocationsOwnOrganizations(System.Collections.Generic.IEnumerable<int> locationIds);

        /// <summary>Return PatientDemographics with LocationUIDs and PatientIDs in the list of extended ids.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> GetPatientDemographics(System.Collections.Generic.IEnumerable<string> ids);

        /// <summary>Set the patient information.</summary>
        [System.ServiceModel.OperationContractAttribute]
        [Ascom.Unite.Services.Authorization.RequireAuthentication]
        PatientInformationUpdateResponseDataContract SetPatientInformation(PatientInformationDeltaDataContract patientInformation);
        #endregion
    }

    /// <summary>Service interface that defines the patient information service operations.</summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = Ascom.Unite.Services.DataContracts.Namespaces.UniteServiceNamespace, Name = "IPatientInformationService")]
    public interface IPatientInformationServiceAsync
    {
        # region methods for async/await usage

        /// <summary>
        /// Called to get the synchronization status of the Patient cache.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientCacheStatus(System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientCacheStatus.</summary>
        PatientInformationCacheSyncStatusEnumDataContract EndGetPatientCacheStatus(System.IAsyncResult result);

        /// <summary>
        /// Called to get patient information by locationIds.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientInformationForAdmittedLocations(System.Collections.Generic.IEnumerable<int> locationIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientInformationForAdmittedLocations.</summary>
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> EndGetPatientInformationForAdmittedLocations(System.IAsyncResult result);

        /// <summary>
        /// Called to get patient information by locationIds. limiting response to entries matching locations in the caller's organizations.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientInformationForAdmittedLocationsOwnOrganizations(System.Collections.Generic.IEnumerable<int> locationIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientInformationForAdmittedLocationsOwnOrganizations.</summary>
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> EndGetPatientInformationForAdmittedLocationsOwnOrganizations(System.IAsyncResult result);

        /// <summary>
        /// Return PatientInformations from the list of ids that user has permissions.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientInformation(System.Collections.Generic.IEnumerable<string> ids, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientInformation.</summary>
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> EndGetPatientInformation(System.IAsyncResult result);

        /// <summary>Return PatientInformations with PatientIDs in the specified PatientID list.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientInformationByPatientId(System.Collections.Generic.IEnumerable<string> patientIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientInformationByPatientId.</summary>
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> EndGetPatientInformationByPatientId(System.IAsyncResult result);

        /// <summary>Return PatientInformations with core badge ids in the specified BadgeId list.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientInformationByBadgeId(System.Collections.Generic.IEnumerable<string> badgeIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientInformationByBadgeId.</summary>
        System.Collections.Generic.IEnumerable<PatientInformationDataContract> EndGetPatientInformationByBadgeId(System.IAsyncResult result);

        /// <summary>Return PatientDemographics with the LocationUIDs in the specified locationIds.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientDemographicsForAdmittedLocations(System.Collections.Generic.IEnumerable<int> locationIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientDemographicsForAdmittedLocations.</summary>
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> EndGetPatientDemographicsForAdmittedLocations(System.IAsyncResult result);

        /// <summary>Return PatientDemographics in the specified location list, limiting response to entries matching locations in the caller's organizations.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientDemographicsForAdmittedLocationsOwnOrganizations(System.Collections.Generic.IEnumerable<int> locationIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientDemographicsForAdmittedLocationsOwnOrganizations.
        /// </summary>
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> EndGetPatientDemographicsForAdmittedLocationsOwnOrganizations(System.IAsyncResult result);

        /// <summary>Return PatientDemographics with LocationUIDs and PatientIDs in the list of extended ids that the user has permissions.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientDemographics(System.Collections.Generic.IEnumerable<string> ids, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientDemographics.</summary>
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> EndGetPatientDemographics(System.IAsyncResult result);

        /// <summary>Return PatientDemogaphics with PatientIDs in the specified PatientID list.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientDemographicsByPatientId(System.Collections.Generic.IEnumerable<string> patientIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientDemographicsByPatientId.</summary>
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> EndGetPatientDemographicsByPatientId(System.IAsyncResult result);

        /// <summary>Return PatientDemogaphics with core badge ids in the specified BadgeId list.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetPatientDemographicsByBadgeId(System.Collections.Generic.IEnumerable<string> badgeIds, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of GetPatientDemographicsByBadgeId.</summary>
        System.Collections.Generic.IEnumerable<PatientDemographicsDataContract> EndGetPatientDemographicsByBadgeId(System.IAsyncResult result);

        /// <summary>Asynchronous set the patient information.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginSetPatientInformation(PatientInformationDeltaDataContract patientInformation, System.AsyncCallback callback, object asyncState);

        /// <summary>Asynchronous version of SetPatientInformation.</summary>
        PatientInformationUpdateResponseDataContract EndSetPatientInformation(System.IAsyncResult result);

        #endregion methods for async/await usage
    }
}
