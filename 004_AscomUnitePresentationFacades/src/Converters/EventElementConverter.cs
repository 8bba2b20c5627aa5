namespace Ascom.Unite.Presentation.Facades.Converters
{
	using System;

	using Ascom.Unite.Presentation.Facades.Models;
	using Ascom.Unite.Services.DataContracts;

	using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
	public static class EventElementConverter
	{
        /// <summary>
        /// Initializes static members of the <see cref="EventElementConverter" /> class.
        /// </summary>
        static EventElementConverter()
        {
            // The static constructor runs MapperInitializer before elements are mapped.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventElementModel" /> that is based on the data contract.</returns>
        public static EventElementModel Convert(this EventElementDataContract dataContract)
        {
            return Mapper.Map<EventElementModel>(dataContract);
        }

        public static EventElementDataContract ConvertAlarmManagement(this EventElementModel model)
        {
            return Mapper.Map<EventElementDataContract>(model);
        }
	}
}
