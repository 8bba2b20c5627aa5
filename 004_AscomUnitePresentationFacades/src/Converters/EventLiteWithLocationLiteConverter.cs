namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
    public static class EventLiteWithLocationLiteConverter
    {
        /// <summary>
        /// Initializes static members of the <see cref="EventLiteWithLocationLiteConverter" /> class.
        /// </summary>
        static EventLiteWithLocationLiteConverter()
        {
            // The static constructor runs MapperInitializer before mapping.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventLiteWithLocationLiteModel" /> that is based on the data contract.</returns>
        public static EventLiteWithLocationLiteModel Convert(this EventLiteWithLocationsLiteDataContract dataContract)
        {
            var result = Mapper.Map<EventLiteWithLocationLiteModel>(dataContract);
            // Location ids and procedures are appended to the collections the mapping produced.
            // Both must be non-null, and anything the map already put in them is kept. A null
            // contract makes the mapping return null, so the Locations access throws.
            if (dataContract.Locations != null && dataContract.Locations.Count > 0)
            {
                foreach (var dc in dataContract.Locations)
                {
                    result.LocationIds.Add(dc.Id);
                }
            }

            if (dataContract.CatchNetProcedures != null && dataContract.CatchNetProcedures.Count > 0)
            {
                foreach (var dc in dataContract.CatchNetProcedures)
                {
                    result.CatchNetProcedures.Add(dc.ConvertSmall());
                }
            }

            return result;
        }
	}
}
