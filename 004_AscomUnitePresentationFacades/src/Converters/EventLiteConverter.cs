namespace Ascom.Unite.Presentation.Facades.Converters
{
	using System;

	using Ascom.Unite.Presentation.Facades.Models;
	using Ascom.Unite.Services.DataContracts;

	using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
	public static class EventLiteConverter
	{
        /// <summary>
        /// Initializes static members of the <see cref="EventLiteConverter" /> class.
        /// </summary>
        static EventLiteConverter()
        {
            // The static constructor runs MapperInitializer before lite events are mapped.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventLiteModel" /> that is based on the data contract.</returns>
        public static EventLiteModel Convert(this EventLiteDataContract dataContract)
        {
            return Mapper.Map<EventLiteModel>(dataContract);
        }

        public static EventLiteDataContract ConvertAlarmManagement(this EventLiteModel model)
        {
            return Mapper.Map<EventLiteDataContract>(model);
        }

        /// <summary>
        /// Builds a lite copy by hand. Kind is shared by reference with the full model, not copied.
        /// </summary>
        public static EventLiteModel ConvertLite(this EventModel model)
        {
            return new EventLiteModel
                       {
                           Id = model.Id,
                           Timestamp = model.Timestamp,
                           Name = model.Name,
                           ModuleEventId = model.ModuleEventId,
                           AssignableLevels = model.AssignableLevels,
                           Description = model.Description,
                           Kind = model.Kind,
                           ModelOperation = model.ModelOperation
                       };
        }

	}
}
