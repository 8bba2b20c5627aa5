/*
 * Caches patient demographics for the current unit and exposes whether EHR information was
 * available on the last fetch, taken from the accessor's boolean fetch status. Initialize
 * subscribes one handler to the patient added, updated, deleted and cache-refreshed topics. The
 * handler decides from each notification whether the cached list could be affected, and if so
 * reloads all of it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Assign.Data
{
    public class PatientInformationRepository : Repository<PatientDemographicsDataModel>
    {
        private bool isInitialized = false;

        public PatientInformationRepository(IUniteFacade facade, IModelAccessor<PatientDemographicsDataModel> accessor) :base(facade, accessor)
        {
        }

        public PatientInformationRepository(IUniteFacade facade) : base(facade, new PatientInformationAccessor(facade))
        {
        }

        public async Task<PatientDemographicsDataModel> GetPatient(string patientDemographicsModelId)
        {
            return await Find(patientDemographicsModelId);
        }

        public async Task<IReadOnlyList<PatientDemographicsDataModel>> GetPatients()
        {
            return (await GetAll()).ToList();
        }

        /// <summary>
        /// Subscriptions are made only once; later calls only re-run the base initialization.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (this.isInitialized)
            {
                return;
            }

            PublishSubscribeFacade.Instance.Subscribe("PatientInformationAdded 73DCE4BD-B49F-4A23-A0A9-9CBE4A0057CC", OnRefreshed);
            PublishSubscribeFacade.Instance.Subscribe("PatientInformationUpdated E5605391-6209-4B2E-922B-7D02DC3150DC", OnRefreshed);
            PublishSubscribeFacade.Instance.Subscribe("PatientInformationDeleted 45A9E461-D6D3-4D29-A913-FED0D03266B6", OnRefreshed);
            PublishSubscribeFacade.Instance.Subscribe("CacheRefreshedTopic 45A9E461-D6D3-4D29-A913-FED0D03266B6", OnRefreshed);

            this.isInitialized = true;
        }

        public bool HasEHRInformation { get; private set; }

        protected override void OnFetchStatusChanged(object status)
        {
            // The cast expects a boolean status, which PatientInformationAccessor supplies.
            HasEHRInformation = (bool)status;
        }

        private async void OnRefreshed(NotificationData data)
        {
            // Events from this session's own originator are ignored, as are events before the
            // first load and events while no unit is selected.
            if (ClaimsIdentitySessionManager.Current.OriginatorId == data.OriginatorId
                || !IsLoaded || this.UniteFacade.CurrentUnit == null)
            {
                return;
            }

            PatientInformationNotification notification = PatientInformationNotification.Parse(data);
            // A cache refresh always reloads. Other topics reload when a notified admitted
            // location belongs to the current unit. Otherwise, only an update naming an already
            // cached patient reloads. For example, an add at location 9 is ignored when the unit
            // has locations {3,4}, while an update for cached patient p1 at location 9 still
            // refreshes.
            if (notification.Topic != "CacheRefreshedTopic 45A9E461-D6D3-4D29-A913-FED0D03266B6")
            {
                if ((await this.UniteFacade.Locations.GetLocationsByOrganization(this.UniteFacade.CurrentUnit.Id))
                    .All(l => !notification.AdmittedLocationIds.Contains(l.Id)))
                {
                    if (notification.Topic != "PatientInformationUpdated E5605391-6209-4B2E-922B-7D02DC3150DC" || (await GetAll()).All(
                              patient => !notification.PatientInformationIds.Contains(patient.Id)))
                    {
                        return;
                    }
                }
            }

            await Refresh();
        }
    }
}
