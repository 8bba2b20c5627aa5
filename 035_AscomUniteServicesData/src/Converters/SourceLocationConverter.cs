/*
 * Maps SourceLocation entities to data contracts, either with their events (Convert) or without
 * them (ConvertWithoutEvents), and copies contract values back. Both conversions convert the
 * optional Module and Host links and cast the entity's integer Type to
 * SourceLocationTypeDataContract. Populate reverses only the scalar fields and the type, casting
 * the enum back to an integer; it never touches events, module or host.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SourceLocationConverter
    {
        /// <summary>
        /// Simple method converting SourceLocation to SourceLocationDataContract
        /// </summary>
        public static SourceLocationDataContract Convert(this SourceLocation item)
        {
            // The integer Type is cast straight to the enum, so a stored number with no matching
            // member passes through as an unnamed enum value.
            var result =  new SourceLocationDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Description = item.Description,
                LocationString = item.LocationString,
                ParentSourceId = item.ParentSourceId,
                SwingLocationId = item.SwingLocationId,
                SupportServiceTask = item.SupportServiceTask,
                Type = (SourceLocationTypeDataContract)item.Type,
                Host = item.Host != null ? item.Host.Convert() : null,
            };
            // Events is always a collection here, empty when the entity has none, so callers can
            // enumerate it without a null check.
            result.Events = new Collection<SourceEventDataContract>();
            // Each event is converted with SourceEventConverter.Convert and added in the entity's
            // enumeration order.
            if (item.Events != null && item.Events.Any())
            {
                foreach (var unitType in item.Events)
                {
                    result.Events.Add(unitType.Convert());
                }
            }
            return result;
        }

        /// <summary>
        /// Simple method converting SourceLocation to SourceLocationDataContract
        /// Without Events
        /// </summary>
        public static SourceLocationDataContract ConvertWithoutEvents(this SourceLocation item)
        {
            // Repeats the mapping above but sets Events to null, so a null Events marks a result
            // built without events, distinct from the empty collection Convert gives.
            var result =  new SourceLocationDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Description = item.Description,
                LocationString = item.LocationString,
                ParentSourceId = item.ParentSourceId,
                SwingLocationId = item.SwingLocationId,
                SupportServiceTask = item.SupportServiceTask,
                Type = (SourceLocationTypeDataContract)item.Type,
                Host = item.Host != null ? item.Host.Convert() : null,
                Events = null
            };
            return result;
        }

        /// <summary>
        /// Populate the SourceLocation with the SourceLocationDataContract data
        /// </summary>
        public static void Populate(this SourceLocation target, SourceLocationDataContract source)
        {
            target.SourceId = source.SourceId;
            target.Description = source.Description;
            target.LocationString = source.LocationString;
            target.SwingLocationId = source.SwingLocationId;
            target.SupportServiceTask = source.SupportServiceTask;
            target.ParentSourceId = source.ParentSourceId;
            // The enum is stored as its underlying integer, and Convert casts it back, so the
            // value round-trips unchanged.
            target.Type = (int) source.Type;
        }
    }
}
