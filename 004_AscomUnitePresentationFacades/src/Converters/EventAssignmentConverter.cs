namespace Ascom.Unite.Presentation.Facades.Converters
{
	using System;

	using Ascom.Unite.Presentation.Facades.Models;
	using Ascom.Unite.Services.DataContracts;

	using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
	public static class EventAssignmentConverter
	{
        /// <summary>
        /// Initializes static members of the <see cref="EventAssignmentConverter" /> class.
        /// </summary>
        static EventAssignmentConverter()
        {
            // The static constructor makes sure the AutoMapper maps exist before the first
            // assignment is converted.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <param name="EventName">The event name of the event id in event id structure</param>
        /// <returns>A concrete instance of <see cref="EventAssignmentModel" /> that is based on the data contract.</returns>
        public static EventAssignmentModel Convert(this EventAssignmentDataContract dataContract, string EventName)
        {
            var result = Mapper.Map<EventAssignmentModel>(dataContract);
            // The event name is supplied by the caller because the mapping does not fill it. A
            // null contract makes the mapping return null, so this line throws.
            result.EventName = EventName;
            return result;
        }
        
        public static EventAssignmentModel Convert(this EventAssignmentDataContract dataContract)
        {
            return Mapper.Map<EventAssignmentModel>(dataContract);
        }

        public static EventAssignmentDataContract Convert(this EventAssignmentModel model)
        {
            return Mapper.Map<EventAssignmentDataContract>(model);
        }                      
	}
}
