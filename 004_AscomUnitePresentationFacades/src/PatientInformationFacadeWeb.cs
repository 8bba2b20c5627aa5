using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// PatientInformation service client class for Web (WCF)
  /// </summary>
  public class PatientInformationFacadeWeb : FacadeWeb<IPatientInformationServiceAsync>, IPatientInformationFacade
  {
    /// <summary>
    /// Created once with the type and returned by Instance; this is separate from the instance that
    /// PatientInformationFacade.Instance creates lazily.
    /// </summary>
    private static readonly PatientInformationFacadeWeb Facade = new PatientInformationFacadeWeb();
    
    public PatientInformationFacadeWeb()
      : base (new Uri("Services/PatientInformationServiceHost.svc", UriKind.Relative))
    {

    }

    /// <summary>
    /// Get PatientInformationFacadeWeb singleton instance
    /// </summary>
    public static PatientInformationFacadeWeb Instance
    {
      get { return Facade; }
    }

    /// <summary>
    /// Get extended patient information for admitted locations. The locations useCaseTemplateIds is used to
    /// resolve <see cref="PatientInformationDataModel.LocationProfile"/> and the primary care provider info
  /// voiced by the patient.
    /// </summary>
    /// <param name="locationIds">The location Ids.</param>
    /// <param name="error">Optional error method to handle exceptions.</param>
    /// <typeparam name="PatientInformationDataModel">Returns a task representing the asynchronous operation.</typeparam>
  public virtual System.Threading.Tasks.Task<IEnumerable<PatientInformationDataModel>> GetPatientInformationForAdmittedLocations(IEnumerable<int> locationIds, Func<Exception, bool> error = null)
    {
      // The error callback is also passed as the async state object of the Begin call, as well as
      // to FromAsync.
      return FromAsync(
          (client, callback) => client.BeginGetPatientInformationForAdmittedLocations(locationIds, callback, error),
          (client, asyncResult) => client.EndGetPatientInformationForAdmittedLocations(asyncResult).Select(item => PatientInformationConverter.Convert(item)),
          error);
    }

    /// <summary>
    /// Get extended patient information for admitted locations. The location's organization is used for call center
    /// </summary>
    /// <param name="locationIds">The locationIds.</param>
    /// <param name="error">Optional error method to handle exceptions.</param>
    /// <typeparam name="PatientInformationDataModel">Returns a task representing the asynchronous operation.</typeparam>
    public virtual System.Threading.Tasks.Task<IEnumerable<PatientInformationDataModel>> GetPatientInformationForAdmittedLocationsOwnOrganizations(IEnumerable<int> locationIds, Func<Exception, bool> error = null)
    {
      // Same shape as GetPatientInformationForAdmittedLocations, calling the OwnOrganizations
      // service operation instead.
      return FromAsync(
          (client, callback) => client.BeginGetPatientInformationForAdmittedLocationsOwnOrganizations(locationIds, callback, error),
          (client, asyncResult) => client.EndGetPatientInformationForAdmittedLocationsOwnOrganizations(asyncResult).Select(item => PatientInformationConverter.Convert(item)),
          error);
    }

    /// <summary>
    /// Get extended patient information for by patient ids. The client organizations are used for resolving <see cref="PatientInformationDataModel.LocationProfile"/> and the
    /// primary care provider info voiced by the patient.
    /// </summary>
    /// <param name="ids">Patient ids to get information for.</param>
    /// <param name="error">Optional error method to handle exceptions.</param>
    /// <typeparam name="PatientInformationDataModel">Returns a task representing the asynchronous operation.</typeparam>
  public virtual System.Threading.Tasks.Task<IEnumerable<PatientInformationDataModel>> GetPatientInformation(IEnumerable<string> ids, Func<Exception, bool> error = null)
    {
      // Looks up by patient id strings rather than location ids; the results use the same
      // converter as the location queries.
      return FromAsync(
         (client, callback) => client.BeginGetPatientInformation(ids, callback, error),
         (client, asyncResult) => client.EndGetPatientInformation(asyncResult).Select(item => PatientInformationConverter.Convert(item)),
         error);
    }

    /// <summary>
    /// Get patient demographics for admitted locations.
    /// </summary>
    /// <param name="locationIds">The locations to get information for.</param>
    /// <param name="error">Optional error method to handle exceptions.</param>
    /// <typeparam name="PatientDemographicsDataModel">Returns a task representing the asynchronous operation.</typeparam>
  public virtual System.Threading.Tasks.Task<IEnumerable<PatientDemographicsDataModel>> GetPatientDemographicsForAdmittedLocations(IEnumerable<int> locationIds, Func<Exception, bool> error = null)
    {
      // Demographics results are mapped with PatientDemographicsConverter, lazily as they are
      // enumerated.
      return FromAsync(
          (client, callback) => client.BeginGetPatientDemographicsForAdmittedLocations(locationIds, callback, error),
          (client, asyncResult) => client.EndGetPatientDemographicsForAdmittedLocations(asyncResult).Select(item => PatientDemographicsConverter.Convert(item)),
          error);
    }

    /// <summary>
    /// Get patient demographics for admitted locations using the location's organization.
    /// </summary>
    /// <param name="locationIds">The locations to get information for.</param>
    /// <param name="error">Optional error method to handle exceptions.</param>
    /// <typeparam name="PatientDemographicsDataModel">Returns a task representing the asynchronous operation.</typeparam>
    public virtual System.Threading.Tasks.Task<IEnumerable<PatientDemographicsDataModel>> GetPatientDemographicsForAdmittedLocationsOwnOrganizations(IEnumerable<int> locationIds, Func<Exception, bool> error = null)
    {
      return FromAsync(
          (client, callback) => client.BeginGetPatientDemographicsForAdmittedLocationsOwnOrganizations(locationIds, callback, error),
          (client, asyncResult) => client.EndGetPatientDemographicsForAdmittedLocationsOwnOrganizations(asyncResult).Select(item => PatientDemographicsConverter.Convert(item)),
          error);
    }

    /// <summary>
    /// Get patient demographics.
    /// </summary>
    /// <param name="ids">The patient ids to get information for.</param>
    /// <param name="error">Optional error method to handle exceptions.</param>
    /// <typeparam name="PatientDemographicsDataModel">Returns a task representing the asynchronous operation.</typeparam>
  public virtual System.Threading.Tasks.Task<IEnumerable<PatientDemographicsDataModel>> GetPatientDemographics(IEnumerable<string> ids, Func<Exception, bool> error = null)
    {
      // The error delegate is the Begin state here as well, so anything reading AsyncState gets it
      // back.
      return FromAsync(
          (client, callback) => client.BeginGetPatientDemographics(ids, callback, error),
          (client, asyncResult) => client.EndGetPatientDemographics(asyncResult).Select(item => PatientDemographicsConverter.Convert(item)),
          error);
    }

    /// <summary>
    /// Creates or updates patient information
    /// If no PatientInformationDataContract Id value is given, a new patient information is created.
    /// If an id is given and an existing patient information with that id is found, the existing patient
    /// information is updated with the values given in PatientInformationDataContract.
    /// </summary>
    /// <param name="patientInformation">The patient information delta.</param>
    /// <param name="error">Optional error method to handle exceptions.</param>
    /// <returns>Returns patient information ID.</returns>
  public virtual System.Threading.Tasks.Task<PatientInformationUpdateResponseDataContract> SetPatientInformation(PatientInformationDeltaDataContract patientInformation, Func<Exception, bool> error = null)
    {
      // The response contract is returned without conversion, unlike the read methods above.
      return FromAsync(
          (client, callback) => client.BeginSetPatientInformation(patientInformation, callback, error),
          (client, asyncResult) => client.EndSetPatientInformation(asyncResult),
          error);
    }
  }
}
