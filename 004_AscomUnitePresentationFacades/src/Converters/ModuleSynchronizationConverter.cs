/*
 * Maps module synchronization contracts to presentation models and copies one synchronization
 * model onto another, both through the shared AutoMapper configuration.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class ModuleSynchronizationConverter
    {
        /// <summary>
        /// Initializes the <see cref="ModuleSynchronizationConverter"/> class.
        /// </summary>
        static ModuleSynchronizationConverter()
        {
            // The static constructor makes Initialize run before Project or Convert first maps.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this ModuleSynchronizationModel source, ModuleSynchronizationModel target)
        {
            // Target keeps its identity; only its mapped members are overwritten.
            AutoMapper.Mapper.Map<ModuleSynchronizationModel, ModuleSynchronizationModel>(source, target);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static ModuleSynchronizationModel Convert(this ModuleSynchronizationDataContract dataContract)
        {
            // A new model is created for each contract.
            return AutoMapper.Mapper.Map<ModuleSynchronizationModel>(dataContract);
        }
    }
}
