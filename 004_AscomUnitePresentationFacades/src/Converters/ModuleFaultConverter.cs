/*
 * Maps module faults from their service contract into presentation models, and copies one fault
 * model onto another existing instance.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class ModuleFaultConverter
    {
        /// <summary>
        /// Initializes the <see cref="ModuleFaultConverter"/> class.
        /// </summary>
        static ModuleFaultConverter()
        {
            // Ensures MapperInitializer.Initialize has run before either method maps anything.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this ModuleFaultModel source, ModuleFaultModel target)
        {
            // Writes into target rather than returning a new model, so existing references to
            // target see the copied values.
            AutoMapper.Mapper.Map<ModuleFaultModel, ModuleFaultModel>(source, target);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static ModuleFaultModel Convert(this ModuleFaultDataContract dataContract)
        {
            return AutoMapper.Mapper.Map<ModuleFaultModel>(dataContract);
        }
    }
}
