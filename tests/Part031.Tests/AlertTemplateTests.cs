/*
 * Tests the alert template form: validation of the predefined message and of the indication count,
 * and the AutoMapper map that turns the form into an add command.
 */
using System.Linq;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;
using Ascom.Unite.Services.Commands.Commands;
using AutoMapper;
using Xunit;

namespace Part031.Tests
{
    public class AlertTemplateTests
    {
        [Fact]
        public void A_predefined_message_must_have_text()
        {
            var template = new AlertTemplateViewModel(5) { Name = "Fire", MessagePredefined = true, Message = "Fire in room 3" };
            template.Validate();
            Assert.False(template.HasErrors);

            // A message of whitespace only counts as having no text.
            template.Message = " ";
            template.Validate();
            Assert.True(template.HasErrors);
            Assert.NotEmpty(template.GetErrors(nameof(AlertTemplateViewModel.Message)).Cast<string>());
        }

        [Fact]
        public void Indication_count_outside_1_to_999_is_refused()
        {
            // The errors can be read straight after the property is set, with no Validate call;
            // 1000 is one above the allowed maximum of 999.
            var template = new AlertTemplateViewModel(5) { IndicationPredefined = true, NumberOfIndications = "1000" };
            Assert.NotEmpty(template.GetErrors(nameof(AlertTemplateViewModel.NumberOfIndications)).Cast<string>());

            template.NumberOfIndications = "3";
            Assert.Empty(template.GetErrors(nameof(AlertTemplateViewModel.NumberOfIndications)).Cast<string>());
        }

        [Fact]
        public void The_add_command_is_built_from_the_form()
        {
            var template = new AlertTemplateViewModel(5) { Name = "Fire", Message = "Fire in room 3", NumberOfIndications = "3", SecondsInbetweenIndications = "20" };
            template.Locations.Add(new OrganizationTopNodeViewModel(new OrganizationNodeViewModel[0]));
            template.Locations.Add(new LocationTopNodeViewModel(new LocationNodeViewModel[0]));
            // The maps are registered on AutoMapper's static configuration, which Mapper.Map then
            // uses.
            template.CreateMappings(Mapper.Configuration);

            var command = Mapper.Map<AddAlertTemplateCommand>(template);

            Assert.Equal("Fire in room 3", command.Body);
            // The organisation id comes from the constructor argument 5.
            Assert.Equal(5, command.OrganizationId);
            // Three indications are expected to become two repetitions, one fewer than typed.
            Assert.Equal(2, command.RepetitionsMaxNumber);
            Assert.Equal(20, command.RepetitionsIntervalTime);
        }
    }
}
