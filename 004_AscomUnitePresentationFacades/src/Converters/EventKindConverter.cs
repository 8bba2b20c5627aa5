namespace Ascom.Unite.Presentation.Facades.Converters
{
	using System;

	using Ascom.Unite.Presentation.Facades.Models;
	using Ascom.Unite.Services.DataContracts;

	using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
	public static class EventKindConverter
	{
        /// <summary>
        /// Initializes static members of the <see cref="EventKindConverter" /> class.
        /// </summary>
        static EventKindConverter()
        {
            // The static constructor runs MapperInitializer before kinds are mapped.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventKindModel" /> that is based on the data contract.</returns>
        public static EventKindModel Convert(this EventKindDataContract dataContract)
        {
            return Mapper.Map<EventKindModel>(dataContract);
        }

        public static EventKindDataContract ConvertAlarmManagement(this EventKindModel model)
        {
            return Mapper.Map<EventKindDataContract>(model);
        }
	}
}
