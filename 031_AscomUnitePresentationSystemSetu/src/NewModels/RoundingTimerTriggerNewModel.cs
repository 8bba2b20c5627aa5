/*
 * Holds one rounding timer trigger for display, and every property setter stores the value and
 * notifies without comparing it first. CreateMappings registers how a RoundingTimerTriggerContract
 * becomes this model. The timer id comes from the contract's template, the next trigger time is
 * the start time plus the template's minutes, and the location id list is flattened into one
 * comma-separated string.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using AutoMapper;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class RoundingTimerTriggerNewModel : TimestampModel, Ascom.Unite.UtilityLibrary.AutoMapperHelpers.IMapFrom<RoundingTimerTriggerContract>, Ascom.Unite.UtilityLibrary.AutoMapperHelpers.IHaveCustomMappings
    {
        int id;
        DateTime starttime;
        DateTime nextTrigger;
        string locationIds;
        string patientId;
        string triggerId;
        int triggerCount;
        int timerId;

        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int TimerId
        {
            get { return timerId; }
            set
            {
                timerId = value;
                OnPropertyChanged(() => TimerId);
            }
        }

        public DateTime StartTime
        {
            get { return starttime; }
            set
            {
                starttime = value;
                OnPropertyChanged(() => StartTime);
            }
        }

        public DateTime NextTrigger
        {
            get { return nextTrigger; }
            set
            {
                nextTrigger = value;
                OnPropertyChanged(() => NextTrigger);
            }
        }

        public string LocationIds
        {
            get { return locationIds; }
            set
            {
                locationIds = value;
                OnPropertyChanged(() => LocationIds);
            }
        }

        public string PatientId
        {
            get { return patientId; }
            set
            {
                patientId = value;
                OnPropertyChanged(() => PatientId);
            }
        }

        public string TriggerId
        {
            get { return triggerId; }
            set
            {
                triggerId = value;
                OnPropertyChanged(() => TriggerId);
            }
        }

        public int TriggerCount
        {
            get { return triggerCount; }
            set
            {
                triggerCount = value;
                OnPropertyChanged(() => TriggerCount);
            }
        }

        /// <summary>
        /// Registers the map on the static Mapper; TriggerCount and Timestamp are ignored, so
        /// mapping does not set them. Example: StartTime 08:00 and Template.Minutes 30 give
        /// NextTrigger 08:30, and LocationIds [4, 9] give "4,9". The NextTrigger rule reads
        /// StartTime.Value and Template.Minutes, so it needs a contract whose StartTime has a value
        /// and whose Template is set.
        /// </summary>
        public void CreateMappings(IConfiguration configuration)
        {
            // From Contract Service Model to UI model
            Mapper.CreateMap<RoundingTimerTriggerContract, RoundingTimerTriggerNewModel>()
                .ForMember(d => d.TriggerCount, o => o.Ignore())
                .ForMember(d => d.Timestamp, o => o.Ignore())
                .ForMember(d => d.TimerId, m => m.MapFrom(s => s.Template.Id))
                .ForMember(d => d.NextTrigger, m => m.MapFrom(s => s.StartTime.Value.AddMinutes(s.Template.Minutes)))
                .ForMember(d => d.LocationIds, m => m.MapFrom(s => string.Join(",",s.LocationIds)));
        }
    }
}
