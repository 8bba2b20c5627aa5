using System.Collections.ObjectModel;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Services.Commands.Commands;
using AutoMapper;
using Xunit;

namespace Part031.Tests
{
    public class PredefinedMessageCommandTests
    {
        // Save maps the row to these commands with the model's own maps, which 011's loader registers
        // (Mono cannot scan 031 whole). The commands' constructors take organizationIds, yet the ids
        // come from the ticked organisations.
        [Fact]
        public void The_save_commands_carry_the_ticked_organisations()
        {
            new UniteMessagePredefinedNewModel().CreateMappings(Mapper.Configuration);
            var message = new UniteMessagePredefinedNewModel { Id = 3, Label = "Lunch", Title = "Break", OrganizationIds = new ObservableCollection<int> { 9 } };
            message.Organizations.Add(new OrganizationUiModel { Id = 2, IsSelected = true });
            message.Organizations.Add(new OrganizationUiModel { Id = 5 });

            var added = Mapper.Map<AddUniteMessagePredefinedCommand>(message);
            var updated = Mapper.Map<UpdateUniteMessagePredefinedCommand>(message);

            Assert.Equal(new[] { 2 }, added.OrganizationIds);
            Assert.Equal((3, "Lunch"), (updated.Id, updated.Label));
            Assert.Equal(new[] { 2 }, updated.OrganizationIds);
        }
    }
}
