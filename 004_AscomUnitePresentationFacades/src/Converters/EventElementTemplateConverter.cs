namespace Ascom.Unite.Presentation.Facades.Converters
{
	using System;

	using Ascom.Unite.Presentation.Facades.Models;
	using Ascom.Unite.Services.DataContracts;

	using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
	public static class EventElementTemplateConverter
	{
        /// <summary>
        /// Initializes static members of the <see cref="EventElementTemplateConverter" /> class.
        /// </summary>
        static EventElementTemplateConverter()
        {
            // The static constructor runs MapperInitializer before templates are mapped.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventElementTemplateModel" /> that is based on the data contract.</returns>
        public static EventElementTemplateModel Convert(this EventElementTemplateDataContract dataContract)
        {
            return Mapper.Map<EventElementTemplateModel>(dataContract);
        }

        public static EventElementTemplateDataContract Convert(this EventElementTemplateModel model)
        {
            return Mapper.Map<EventElementTemplateDataContract>(model);
        }
	}
}
