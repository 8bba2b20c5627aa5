using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;


namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class ModuleConverter
    {
        /// <summary>
        /// Initializes the <see cref="ModuleConverter"/> class.
        /// </summary>
        static ModuleConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static ModuleModel Convert(this ModuleDataContract dataContract)
        {
            // Builds a new model from the contract using the maps registered in the static
            // constructor.
            return AutoMapper.Mapper.Map<ModuleModel>(dataContract);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ModuleDataContract Convert(this ModuleModel model)
        {
            // Builds a new contract from the model; the model itself is not changed.
            return AutoMapper.Mapper.Map<ModuleDataContract>(model);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this ModuleModel source, ModuleModel target)
        {
            // Copies into the existing target so that bound views keep their reference.
            AutoMapper.Mapper.Map<ModuleModel, ModuleModel>(source, target);
        }
    }
}
