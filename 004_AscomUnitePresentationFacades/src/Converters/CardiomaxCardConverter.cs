/*
 * Builds a CardiomaxCardModel from an EventManagerDataContract through AutoMapper; the static
 * constructor runs MapperInitializer.Initialize before the first Convert.
 */
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class CardiomaxCardConverter
    {
        static CardiomaxCardConverter() => MapperInitializer.Initialize();

        public static CardiomaxCardModel Convert(this EventManagerDataContract dataContract)
        {
            return Mapper.Map<CardiomaxCardModel>(dataContract);
        }
    }
}
