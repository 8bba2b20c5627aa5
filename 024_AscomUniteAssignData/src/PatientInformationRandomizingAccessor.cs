/*
 * Produces simulated patient demographics for the current unit's beds instead of reading stored
 * ones. FetchAll waits for the facade to load, gets the unit's locations and builds a list where
 * each bed either keeps its present patient or is rolled again. The first call also starts a
 * 30-second timer that asks the facade's patient collection to refresh. Every roll draws from the
 * one Random instance, and present patients are read from Facade.Patients.Models.
 */
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Randomizer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Ascom.Unite.Presentation.Facades.Models.PatientDemographicsDataModel;
using DriverPatientDemographicsDataModel = Ascom.Unite.Presentation.Facades.Models.PatientDemographicsDataModel;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// Accessor for bed demographics, which adds randomly generated data.
    /// </summary>
    public class PatientInformationRandomizingAccessor : PatientInformationAccessor
    {
        private readonly Random rnd;

        public PatientInformationRandomizingAccessor(
            IUniteFacade facade) : base(facade)
        {
            this.rnd = new Random();
        }

        public override async Task<FetchDataResult<DriverPatientDemographicsDataModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            await this.Facade.WaitUntilLoaded(nameof(PatientInformationRandomizingAccessor));
            var locationsOnUnit = await this.Facade.Locations.GetLocationsByOrganization(this.Facade.CurrentUnit.Id);
            var randomDemographics = this.GetRandomPatientDemographics(locationsOnUnit, 0.7);
            // The timer is created only on the first fetch, and later fetches reuse it; null means
            // no fetch has run yet.
            if (this.timer == null)
                this.StartTimer();
            return new FetchDataResult<DriverPatientDemographicsDataModel>(randomDemographics, true);
        }

        private System.Threading.Timer timer = null;

        private void StartTimer()
        {
            // The first tick comes 30 seconds after creation and then one every 30 seconds; the
            // state argument is null and the callback ignores it.
            this.timer = new System.Threading.Timer(DoUpdateDemographics, null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Async void because it runs as a timer callback; no caller observes it, so a failed
        /// refresh is caught here.
        /// </summary>
        private async void DoUpdateDemographics(object e)
        {
            try
            {
                await this.Facade.Patients.Refresh();
            }
            catch (Exception)
            {
                // The next timer tick tries the refresh again.
            }
        }

        /// <summary>
        /// locationTurnoverProbability is the chance a bed is rolled again, and FetchAll passes
        /// 0.7. For example, a roll of 0.42 on a vacant bed adds 0 to 3 new patients, but the same
        /// roll on an occupied bed adds nothing, so that patient drops out. A roll of 0.85 keeps an
        /// occupied bed's patient and leaves a vacant bed empty.
        /// </summary>
        private List<DriverPatientDemographicsDataModel> GetRandomPatientDemographics(IReadOnlyList<LocationModel> locationsOnUnit, double locationTurnoverProbability)
        {
            var beds = locationsOnUnit.Where(loc => loc.Kind == LocationKindModel.Bed).ToList();
            var result = new List<DriverPatientDemographicsDataModel>();
            var existingPatients = this.Facade.Patients.Models.ToList();
            foreach (var bed in beds.ToArray())
            {
                // A bed's current patient is the first snapshot entry whose AdmittedLocationId
                // equals the bed Id.
                var currentPatientAtBed = existingPatients.FirstOrDefault(pi => pi.AdmittedLocationId == bed.Id);

                if (rnd.NextDouble() <= locationTurnoverProbability)
                {
                    if (currentPatientAtBed == null)
                    {
                        // Next(4) yields 0 to 3, so a vacant bed may get several patients at once
                        // or stay empty.
                        var numberOfPatients = this.rnd.Next(4);
                        // Indexed 0 to numberOfPatients-1; Item1, Item2 and Item3 become the
                        // first, middle and last name.
                        var namesInfo = NameRandomizer.GenerateNames(numberOfPatients);
                        for (int x = 0; x < numberOfPatients; x++)
                        {
                            // Random.Next excludes its upper bound, so the birth year is 1900 to
                            // 2009, the month 1 to 11 and the day 1 to 27, which is valid in any
                            // month. The gender is Female when the roll is 0.5 or more, and Id and
                            // PatientId are new GUIDs.
                            var newPatientInfo = new DriverPatientDemographicsDataModel()
                            {
                                AdmittedLocation = bed.Name,
                                AdmittedLocationId = bed.Id,
                                AdmittedLocationType = PatientInformationLocationTypeEnumModel.Unite,
                                BirthDate = new DateTime(1900 + this.rnd.Next(110), this.rnd.Next(1, 12), this.rnd.Next(1, 28)),
                                FirstName = namesInfo[x].Item1,
                                MiddleName = namesInfo[x].Item2,
                                LastName = namesInfo[x].Item3,
                                Gender = new PatientInformationGenderDataModel() { Type = this.rnd.NextDouble() >= 0.5 ? PatientInformationGenderTypeEnumModel.Female : PatientInformationGenderTypeEnumModel.Male },
                                Id = Guid.NewGuid().ToString(),
                                PatientId = Guid.NewGuid().ToString(),
                                State = PatientInformationStateEnumModel.Admitted,
                                Status = PatientInformationStatusTypeModel.Occupied,
                                TimeDate = DateTime.Now

                            };
                            // Text is set after construction because the initializer cannot read
                            // the Type it is assigning; it holds the enum name.
                            newPatientInfo.Gender.Text = newPatientInfo.Gender.Type.ToString();

                            result.Add(newPatientInfo);
                        }
                    }
                }
                else
                {
                    if (currentPatientAtBed != null)
                        result.Add(currentPatientAtBed);
                }
            }
            return result;
        }
    }
}
