using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Xunit;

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
    }
}
