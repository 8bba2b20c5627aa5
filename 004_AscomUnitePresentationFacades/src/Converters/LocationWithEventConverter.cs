/*
 * Converts a location-with-events contract into its model by hand. It copies a subset of fields,
 * wraps nullable organization ids in organization models that carry only an id, and recurses into
 * nested locations, converting each event along the way.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System.Linq;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class LocationWithEventConverter
    {
        /// <summary>
        /// Null returns null, and that also covers null entries in the nested Locations list.
        /// </summary>
        public static LocationWithEventModel Convert(this LocationWithEventDataContract dataContract)
        {
            if (dataContract == null)
            {
                return null;
            }

            // An organization value v becomes an OrganizationModel whose only set property is Id
            // v, and no value gives null. Kind is carried over by explicit cast.
            var model = new LocationWithEventModel
                          {
                              Comment = dataContract.Comment,
                              Id = dataContract.Id,
                              Timestamp = dataContract.Timestamp,
                              Name = dataContract.Name,
                              ParentId = dataContract.ParentId,
                              PrimaryOrganization =
                                  dataContract.PrimaryOrganization.HasValue
                                      ? new OrganizationModel
                                          {
                                              Id =
                                                  dataContract
                                                      .PrimaryOrganization
                                                      .Value
                                          }
                                      : null,
                              CurrentOrganization =
                                  dataContract.CurrentOrganization.HasValue
                                      ? new OrganizationModel
                                          {
                                              Id =
                                                  dataContract
                                                      .CurrentOrganization
                                                      .Value
                                          }
                                      : null,
                              Kind = (LocationKindModel)dataContract.Kind
                          };

            // A null Events list is treated as empty. Each event is converted with its own Convert
            // extension and appended to the model's Events, which must already exist.
            foreach (var eventLite in dataContract.Events ?? Enumerable.Empty<EventLiteDataContract>())
            {
                model.Events.Add(eventLite.Convert());
            }

            // Nested locations recurse depth-first through this same method, so one call converts
            // the whole subtree with its events.
            foreach (var location in dataContract.Locations ?? Enumerable.Empty<LocationWithEventDataContract>())
            {
                model.Locations.Add(location.Convert());
            }

            return model;
        }
    }
}
