using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Patient data contract, which inherits the dialog and exception helpers of IFacadeBase. The
    /// ...OwnOrganizations variants take the same location ids as the plain ones but are scoped to
    /// the user's own and child organizations. Patient ids are strings, while location ids are
    /// ints.
    /// </summary>
    public interface IPatientInformationFacade : IFacadeBase
    {
        /// <summary>
        /// Gets the patient information for admitted locations.
        /// </summary>
        /// <param name="locationIds">The location ids of the locations the patients are currently admitted.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<IEnumerable<PatientInformationDataModel>> GetPatientInformationForAdmittedLocations(IEnumerable<int> locationIds, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the patient information for admitted locations within the user's organization and child organizations.
        /// </summary>
        /// <param name="locationIds">The location ids of the locations the patients are currently admitted.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<IEnumerable<PatientInformationDataModel>> GetPatientInformationForAdmittedLocationsOwnOrganizations(IEnumerable<int> locationIds, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the patient information for patients with the specified IDs.
        /// </summary>
        /// <param name="ids">The patient IDs.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<IEnumerable<PatientInformationDataModel>> GetPatientInformation(IEnumerable<string> ids, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the patient demographics for admitted locations.
        /// </summary>
        /// <param name="locationIds">The location ids of the locations the patients are currently admitted.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<IEnumerable<PatientDemographicsDataModel>> GetPatientDemographicsForAdmittedLocations(IEnumerable<int> locationIds, Func<Exception, bool> error = null);
        
        /// <summary>
        /// Gets the patient demographics  for admitted locations within the user's organization and child organization.
        /// </summary>
        /// <param name="locationIds">The location ids of the locations the patients are currently admitted.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<IEnumerable<PatientDemographicsDataModel>> GetPatientDemographicsForAdmittedLocationsOwnOrganizations(IEnumerable<int> locationIds, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the patient demographics for patients with specified IDs.
        /// </summary>
        /// <param name="ids">The patient IDs.</param>
        Task<IEnumerable<PatientDemographicsDataModel>> GetPatientDemographics(IEnumerable<string> ids, Func<Exception, bool> error = null);


        /// <summary>
        /// Set the patient information and adt message.
        /// </summary>
        /// <param name="patientInformation">The patient inforamtion.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<PatientInformationUpdateResponseDataContract> SetPatientInformation(PatientInformationDeltaDataContract patientInformation, Func<Exception, bool> error = null);
    }
}
