using System.Linq;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.EventArguments;
using Ascom.Unite.Presentation.Events;
using Prism.Events;
using Xunit;

namespace Part005.Tests
{
    /// <summary>
    /// The help link a module registers, published for the help pane (014).
    /// </summary>
    public class HelpRegistrationTests
    {
        [Fact]
        public void LoggingHelpNamesTheSystemSetupRegionItsViewOpensIn()
        {
            var eventAggregator = new EventAggregator();
            RegisterApplicationHelpEventArgs help = null;
            eventAggregator.GetEvent<RegisterApplicationHelpEvent>().Subscribe(args => help = args.Single());

            // As 040's EventViewModule registers "EventViewSettings", which its widget opens in SystemSetupContentRegion.
            new ApplicationRegistration(eventAggregator).RegisterHelp(ApplicationRegistrationHelpRegion.Logging, "EventViewSettings", "EventView", "Resources/Help/HelpEventViewSettings");

            Assert.Equal("SystemSetupContentRegion", help.RegionView.RegionName);
            Assert.Equal("SystemSetupShell", help.RegionView.OuterRegionView.ViewName);
        }
    }
}
