/*
 * Maps event levels to data contracts with a reduced event, and copies a contract's role, level
 * and all-assigned flag onto an existing level.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EventLevelConverter
    {
        public static EventLevelDataContract Convert(this EventLevel eventLevel)
        {
            // The event is included, in its ConvertLite form, only when present; otherwise Event
            // is null.
            return new EventLevelDataContract
            {
                Id = eventLevel.Id,
                AssignmentRoleId = eventLevel.AssignmentRoleId,
                Event = eventLevel.Event != null ? eventLevel.Event.ConvertLite() : null,
                Level = eventLevel.Level,
                ForAllAssigned = eventLevel.ForAllAssigned
            };
        }

        // Using this for update purposes
        public static void Populate(this EventLevel eventLevel, EventLevelDataContract dataContract)
        {
            // Id and Event on the target stay unchanged.
            eventLevel.AssignmentRoleId = dataContract.AssignmentRoleId;
            eventLevel.Level = dataContract.Level;
            eventLevel.ForAllAssigned = dataContract.ForAllAssigned;
        }
    }
}
