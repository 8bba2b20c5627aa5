/*
 * Converts image presentation server data both ways between the service data contract and the
 * presentation model, using AutoMapper's static Mapper for each direction.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using global::AutoMapper;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    using Models;

    public static class ImagePresentationServerConverter
    {
        /// <summary>
        /// C# runs this static constructor before the first Convert call on this class, so
        /// MapperInitializer.Initialize has been called before Mapper.Map is used.
        /// </summary>
        static ImagePresentationServerConverter()
        {
            MapperInitializer.Initialize();
        }

        public static ImagePresentationServerModel Convert(this ImagePresentationServerDataContract dataContract)
        {
            return Mapper.Map<ImagePresentationServerModel>(dataContract);
        }

        public static ImagePresentationServerDataContract Convert(this ImagePresentationServerModel model)
        {
            return Mapper.Map<ImagePresentationServerDataContract>(model);
        }
    }
}
