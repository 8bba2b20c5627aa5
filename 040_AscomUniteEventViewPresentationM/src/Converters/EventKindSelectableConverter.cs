/*
 * Copies a server event kind into the selectable model the event view uses, member by member.
 */
namespace Ascom.Unite.EventView.Presentation.Module.Converters
{
    using Ascom.Unite.EventView.Presentation.Module.Models;
    using Ascom.Unite.Presentation.Facades.Models;

    public static class EventKindSelectableConverter
    {
        public static EventKindSelectableModel Convert(EventKindModel model)
        {
            // Each call builds a new model with only these seven members set; any other member
            // keeps its default. A null model throws NullReferenceException at the first read.
            return new EventKindSelectableModel
            {
                Id = model.Id,
                Name = model.Name,
                Description = model.Description,
                EventCategory = model.EventCategory,
                AssignmentRule = model.AssignmentRule,
                IconRef = model.IconRef,
                Timestamp = model.Timestamp,
            };
        }
    }
}
