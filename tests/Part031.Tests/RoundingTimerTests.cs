using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using AutoMapper;
using Xunit;

// Several test classes register the same process-wide AutoMapper maps; one registering while another
// maps hands that one a half-configured map, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Part031.Tests
{
    public class RoundingTimerTests
    {
        [Fact]
        public void Only_precaution_timers_keep_a_precaution_and_location_timers_never_start_themselves()
        {
            var timer = new RoundingTimerNewModel(null, RoundType.Precaution, PatientInformationPrecautionTypeEnumModel.FallRisk);
            Assert.True(timer.AutoStart);
            Assert.Equal("FallRisk", timer.RoundForText);

            timer.RoundFor = RoundType.Location;

            Assert.False(timer.AutoStart);
            Assert.Equal(PatientInformationPrecautionTypeEnumModel.NotSet, timer.Precaution);
            Assert.Equal("Individual location", timer.RoundForText);
        }

        // Moving a timer up or down sends it back as an update; the loaded interval is in minutes.
        [Fact]
        public void A_loaded_timer_of_a_minute_and_a_half_is_sent_back_as_a_minute_and_30_seconds()
        {
            new RoundingTimerNewModel().CreateMappings(Mapper.Configuration);
            Mapper.CreateMap<SourceRoleContract, SourceRoleNewModel>();
            var loaded = Mapper.Map<RoundingTimerNewModel>(new RoundingTimerContract { Id = 3, Minutes = 1, Seconds = 30, AllLocations = true, Reason = "Check", Role = new SourceRoleContract { Id = 4 } });

            var update = Mapper.Map<UpdateRoundingTimerCommand>(loaded);

            Assert.Equal((1, 30), (update.Minutes, update.Seconds));
        }
    }
}
