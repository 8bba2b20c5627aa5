using System.Collections.Generic;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Extensions
{
    public static class EventLocationExtensions
    {
        /// <summary>
        /// The location's general assignments, one per level (no event kind override).
        /// </summary>
        public static IEnumerable<object> Assignments(this EventLocation location)
        {
            return location.Assignments(null);
        }
    }
}
