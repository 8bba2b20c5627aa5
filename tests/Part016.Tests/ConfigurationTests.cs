/*
 * Checks the rule configuration models. One test covers a trigger and its conditions validating.
 * Others cover edit followed by cancel on delay and pass filter view models, converted from their
 * models with a new EventAggregator and the rule-management facade instance.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Rules;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Prism.Events;
using Xunit;

namespace Part016.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void TriggerRule_ValidatesItsConditions()
        {
            var condition = new EventConditionGuiModel { EventElementId = 5, Comparison = 1, EventElementValue = "42" };
            var trigger = new EventAssignmentGuiModel { EventConditions = new ObservableCollection<EventConditionGuiModel> { condition } };
            // NumberOfConditions drives the trigger's check apart from the collection: set to 0
            // below, it is an error even while a condition remains.
            trigger.NumberOfConditions = 1;
            trigger.Validate();
            Assert.False(trigger.HasErrors);
            Assert.False(condition.HasErrors);
            Assert.Empty(condition.GetErrors("EventElementValue").Cast<string>());

            // "Integer Equals" refuses a value that is no integer; a trigger without conditions is refused.
            condition.EventElementValue = "abc";
            // The setter revalidates, so the error appears without calling Validate again.
            Assert.Equal(new[] { "Value must be an integer." }, condition.GetErrors("EventElementValue").Cast<string>());
            trigger.NumberOfConditions = 0;
            Assert.True(trigger.HasErrors);
        }

        [Fact]
        public void DelayFilter_CancelRestoresItsEntries()
        {
            var model = new DelayFilterModel { Id = 3, Name = "Delay" };
            model.FilterEntries.Add(new DelayFilterEntryModel { FilterText = "Bed exit", Delay = 30 });
            var filter = (DelayFilterViewModel)model.Convert(new EventAggregator(), RuleManagementFacade.Instance);
            // Count shows the number of entries in parentheses.
            Assert.Equal("(1)", filter.Count);

            filter.EditCommand.Execute(filter);
            // Entering edit mode shows two entries for the one stored.
            Assert.Equal(2, filter.FilterEntries.Count);
            filter.FilterEntries[0].FilterText = "Changed";

            // Cancel drops the extra entry and undoes the text change, restoring the stored text
            // and the delay of 30.
            filter.CancelCommand.Execute(filter);
            var entry = Assert.Single(filter.FilterEntries);
            Assert.Equal("Bed exit", entry.FilterText);
            Assert.Equal(30, entry.Delay);
        }

        [Fact]
        public void PassFilter_CancelKeepsItsCount()
        {
            var model = new PassFilterModel { Id = 4, Name = "Pass" };
            model.FilterEntries.Add(new FilterEntryModel { FilterText = "Bed exit" });
            var filter = (PassFilterViewModel)model.Convert(new EventAggregator(), RuleManagementFacade.Instance);

            filter.EditCommand.Execute(filter);
            filter.CancelCommand.Execute(filter);
            // The count stays at one after cancel.
            Assert.Equal("(1)", filter.Count);
        }

        [Fact]
        public void TriggerCondition_ClearedToEmptyDropsItsErrors()
        {
            var condition = new EventConditionGuiModel { Comparison = 1 };
            // A condition with a comparison but no element or value is in error from the start.
            Assert.True(condition.HasErrors);

            // Resetting the comparison to 0 clears those errors.
            condition.Comparison = 0;
            Assert.False(condition.HasErrors);
        }
    }
}
