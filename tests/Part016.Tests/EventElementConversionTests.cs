/*
 * Checks two converters the Events tab relies on: one turns a template's static value into an
 * unsaved event value that points back at the template's element, and the other turns an event
 * element into a grid row and the edited row back into an element.
 */
using System;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part016.Tests
{
    // The conversions the Events tab runs: Add copies the template's static values into the new event, and the
    // event elements grid saves its rows. (EventConfigViewModel and EventElementsViewModel hold or build
    // CollectionViewSource-typed members, which Mono cannot load.)
    public class EventElementConversionTests
    {
        [Fact]
        public void A_new_event_takes_each_static_value_of_its_template_with_the_templates_element()
        {
            var elementTemplateId = Guid.NewGuid();
            var value = StaticEventElementModelConverter.Converter(new StaticEventElementValueTemplateModel
            {
                Id = Guid.NewGuid(),
                StaticValue = "Ward 3",
                EventElementTemplate = new EventElementTemplateModel { Id = elementTemplateId, Name = "Location", IsLocationElement = true, ModuleEventElementId = 4 }
            });

            // The template value's Guid Id is not carried over, so the new value's Id stays 0.
            Assert.Equal(0, value.Id);
            Assert.Equal("Ward 3", value.StaticValue);
            Assert.Equal("Location", value.EventElement.Name);
            // The element's TemplateId is the Id of the template's element, which is why that Guid
            // is kept in a variable.
            Assert.Equal(elementTemplateId, value.EventElement.TemplateId);
            Assert.True(value.EventElement.IsLocationElement);
            Assert.Equal(4, value.EventElement.ModuleEventElementId);
        }

        [Fact]
        public void A_saved_event_element_row_keeps_its_integration_template_and_location_flag()
        {
            var templateId = Guid.NewGuid();
            // The Convert overloads run both ways, model to row and row back to model, and the
            // test makes that round trip.
            var row = EventElementConverter.Convert(new EventElementModel
            {
                Id = 9, Name = "Bed", Integration = new IntegrationModel { Id = 7 }, TemplateId = templateId, IsLocationElement = true
            });
            // The row is edited before it is converted back, so the saved element must hold both
            // the edit and the fields the row did not change.
            row.Description = "edited";

            var saved = EventElementConverter.Convert(row);

            Assert.Equal(7, saved.Integration.Id);
            Assert.Equal(templateId, saved.TemplateId);
            Assert.True(saved.IsLocationElement);
            Assert.Equal("edited", saved.Description);
        }
    }
}
