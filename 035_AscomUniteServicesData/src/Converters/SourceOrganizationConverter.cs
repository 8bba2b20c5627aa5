/*
 * Maps SourceOrganization entities to data contracts and back, including their event and location
 * children. Convert always returns non-null Events and Locations collections and converts each
 * location together with its own events. ConvertToOrganiztionWithoutChildren skips both and leaves
 * them at the contract's defaults. Populate rebuilds the target's child collections from scratch,
 * creating new SourceEvent and SourceLocation objects and filling them through their own Populate
 * methods.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SourceOrganizationConverter
    {
        /// <summary>
        /// Simple method converting SourceOrganization to SourceOrganizationDataContract
        /// </summary>
        public static SourceOrganizationDataContract Convert(this SourceOrganization item)
        {
            var result = new SourceOrganizationDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Description = item.Description
            };
            // Events come out as an empty collection when the entity has none, never null; the
            // same holds for Locations below.
            result.Events = new Collection<SourceEventDataContract>();

            if (item.Events != null && item.Events.Any())
            {
                foreach (var eventType in item.Events)
                {
                    result.Events.Add(eventType.Convert());
                }
            }

            result.Locations = new Collection<SourceLocationDataContract>();
            if (item.Locations != null && item.Locations.Any())
            {
                foreach (var unitType in item.Locations)
                {
                    // SourceLocationConverter.Convert is used, so every location carries its own
                    // converted events, not only the organization-level ones.
                    result.Locations.Add(unitType.Convert());
                }
            }

            return result;
        }

        /// <summary>
        /// Populate the SourceOrganization with the SourceOrganizationDataContract data
        /// </summary>
        public static void Populate(this SourceOrganization target, SourceOrganizationDataContract source)
        {
            target.SourceId = source.SourceId;
            target.Description = source.Description;

            // The existing Events and Locations collections are replaced, not merged. Previous
            // children are dropped from the target, and the new ones keep default Ids, since
            // SourceEvent.Populate and SourceLocation.Populate do not set Id.
            target.Events = new Collection<SourceEvent>();
            // A null source collection is treated as empty, so it clears the target's events
            // instead of throwing.
            foreach (var eventToCopy in source.Events ?? Enumerable.Empty<SourceEventDataContract>())
            {
                var newEvent = new SourceEvent();
                newEvent.Populate(eventToCopy);
                target.Events.Add(newEvent);
            }

            target.Locations = new Collection<SourceLocation>();
            foreach (var unitToCopy in source.Locations ?? Enumerable.Empty<SourceLocationDataContract>())
            {
                // New locations get only the scalar fields and type; the source location's own
                // events, module and host are not copied.
                var newUnit = new SourceLocation();
                newUnit.Populate(unitToCopy);
                target.Locations.Add(newUnit);
            }
        }

        /// <summary>
        /// Simple method converting SourceOrganization to SourceOrganizationDataContract without
        /// children
        /// </summary>
        /// <param name="item">The item.</param>
        public static SourceOrganizationDataContract ConvertToOrganiztionWithoutChildren(this SourceOrganization item)
        {
            // Events and Locations are not assigned, so they keep whatever defaults the contract
            // type gives them.
            return new SourceOrganizationDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Description = item.Description
            };
        }
    }
}
