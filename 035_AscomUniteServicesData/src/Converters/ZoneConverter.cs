using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the <see cref="Zone"/> type.
    /// </summary>
    static class ZoneConverter
    {
        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="item">The source data model.</param>
        /// <returns>The data contract model.</returns>
        public static ZoneDataContract Convert(this Zone item)
        {
            // ZoneLocations is reduced to location ids; a null collection stays null.
            return new ZoneDataContract
            {
                Id = item.Id,
                Color = item.Color,
                Name = item.Name,
                SortOrder = item.SortOrder,
                AssignmentAreaId = item.AssignmentAreaId,
                ZoneLocations = item.ZoneLocations?.Select(za => za.LocationId).ToList()
            };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract.</param>
        /// <param name="context">The database context.</param>
        /// <returns>Information whether the data was changed.</returns>
        public static bool Populate(this Zone target, ZoneDataContract source, Context context)
        {
            // Each field is compared before it is overwritten, so the result is true if any value
            // differed.
            var changed = false;

            changed |= !target.Id.Equals(source.Id);
            target.Id = source.Id;

            changed |= !target.SortOrder.Equals(source.SortOrder);
            target.SortOrder = source.SortOrder;

            // Name uses != so null names compare without throwing.
            changed |= target.Name != source.Name;
            target.Name = source.Name;

            changed |= !target.Color.Equals(source.Color);
            target.Color = source.Color;

            changed |= !target.AssignmentAreaId.Equals(source.AssignmentAreaId);
            target.AssignmentAreaId = source.AssignmentAreaId;

            // Removed links are marked Deleted in the context as well, since only detaching them
            // from the collection would not delete the rows. ToList snapshots the collection so it
            // can be modified inside the loop.
            foreach (var zoneLocation in target.ZoneLocations.ToList().Where(old => source.ZoneLocations.All(@new => @new != old.LocationId)))
            {
                changed = true;
                target.ZoneLocations.Remove(zoneLocation);
                context.Entry(zoneLocation).State = System.Data.Entity.EntityState.Deleted;
            }

            // Runs after removals; ids already linked are skipped, so duplicate ids in the source
            // add only once. Both ZoneLocations collections must be non-null.
            foreach (var zoneLocation in source.ZoneLocations.Where(a => target.ZoneLocations.All(x => x.LocationId != a)))
            {
                changed = true;
                target.ZoneLocations.Add(new ZoneLocation { LocationId = zoneLocation, Zone = target });
            }

            return changed;
        }
    }
}
