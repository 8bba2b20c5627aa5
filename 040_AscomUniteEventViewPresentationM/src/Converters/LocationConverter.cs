/*
 * Turns server locations into location tree nodes, recursing through every level of child
 * locations. It also turns a tree node back into a server location that carries its organizations
 * but no children.
 */
namespace Ascom.Unite.EventView.Presentation.Module.Converters
{
    using System.Linq;
    using Ascom.Unite.EventView.Presentation.Module.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.UtilityLibrary.Extensions;

    /// <summary>
    /// Converts between the locations of the server and those of the location tree.
    /// </summary>
    public static class LocationConverter
    {
        public static LocationUiModel Convert(LocationModel model)
        {
            var result = new LocationUiModel { Id = model.Id, Name = model.Name, Timestamp = model.Timestamp };
            result.Organizations.AddRange(model.Organizations);
            // Select(Convert) calls this method again for each child, so the whole subtree below
            // the model is converted.
            result.Locations.AddRange(model.Locations.Select(Convert));
            return result;
        }

        public static LocationModel ConvertWithoutChildLocations(LocationUiModel model)
        {
            // Locations is never set here, so the result keeps whatever child list LocationModel
            // starts with. ToList puts the current organizations into a new list.
            return new LocationModel { Id = model.Id, Name = model.Name, Timestamp = model.Timestamp, Organizations = model.Organizations.ToList() };
        }
    }
}
