/*
 * Converts module roles between presentation models and service contracts in both directions via
 * AutoMapper, and can copy one role model onto another.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;


namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class ModuleRoleConverter
    {
        /// <summary>
        /// Initializes the <see cref="ModuleRoleConverter"/> class.
        /// </summary>
        static ModuleRoleConverter()
        {
            // Runs once, before the first use of any member below, so Initialize precedes every
            // map call in this class.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this ModuleRoleModel source, ModuleRoleModel target)
        {
            // Updates the existing target in place instead of creating a model, so code holding
            // target keeps the same reference.
            AutoMapper.Mapper.Map<ModuleRoleModel, ModuleRoleModel>(source, target);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ModuleRoleDataContract Convert(this ModuleRoleModel model)
        {
            return AutoMapper.Mapper.Map<ModuleRoleDataContract>(model);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static ModuleRoleModel Convert(this ModuleRoleDataContract dataContract)
        {
            // Returns the mapped model with no further adjustment.
            return AutoMapper.Mapper.Map<ModuleRoleModel>(dataContract);
        }
    }
}
