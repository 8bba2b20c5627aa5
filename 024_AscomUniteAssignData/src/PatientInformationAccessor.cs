/*
 * Fetches patient demographics for the locations of the current unit and reports, through the
 * fetch status, whether EHR data is available. When no integration of the EngageCommunicationSuite
 * kind exists, the fetch returns an empty list with status false instead of calling the patient
 * facade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Data
{
    public class PatientInformationAccessor : IModelAccessor<PatientDemographicsDataModel>
    {
        protected IUniteFacade Facade;

        public PatientInformationAccessor(IUniteFacade facade)
        {
            Facade = facade;

        }

        public virtual void Copy(PatientDemographicsDataModel @from, PatientDemographicsDataModel @to)
        {
            AutoMapper.Mapper.Map(from, to);
        }

        public virtual async Task<FetchDataResult<PatientDemographicsDataModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            // Integrations are read only after the facade reports it has loaded.
            await Facade.WaitUntilLoaded(nameof(PatientInformationAccessor));
            
            if (!(await Facade.Integrations.GetAll()).Any(integration => integration.IntegrationKind == IntegrationKindModel.EngageCommunicationSuite))
            {
                return new FetchDataResult<PatientDemographicsDataModel>(Enumerable.Empty<PatientDemographicsDataModel>(), false);
            }

            var locations = await Facade.Locations.GetLocationsByOrganization(Facade.CurrentUnit.Id);
            IEnumerable<PatientDemographicsDataModel> patientInformations = await PatientInformationFacade.Instance.GetPatientDemographicsForAdmittedLocations(locations.Select(loc => loc.Id));
            // Entries with a null or empty Id are dropped, because GetId uses Id as each item's
            // key.
            var validPatientInformationList = patientInformations.Where(patientInfo => !patientInfo.Id.IsNullOrEmpty()).ToList();
            return new FetchDataResult<PatientDemographicsDataModel>(validPatientInformationList, true);
        }
        
        public virtual object GetId(PatientDemographicsDataModel item)
        {
            return item.Id;
        }
    }
}
