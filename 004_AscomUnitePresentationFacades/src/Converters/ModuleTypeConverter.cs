/*
 * Maps between the service module type contract and the presentation ModuleKind value in both
 * directions through AutoMapper.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;


namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class ModuleTypeConverter
    {
        /// <summary>
        /// Initializes the <see cref="ModuleTypeConverter"/> class.
        /// </summary>
        static ModuleTypeConverter()
        {
            // Runs Initialize before either conversion is first used.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static ModuleKind Convert(this ModuleTypeDataContract dataContract)
        {
            // Each contract value maps to a ModuleKind by the configured map.
            return AutoMapper.Mapper.Map<ModuleKind>(dataContract);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ModuleTypeDataContract ConvertAlarmManagement(this ModuleKind model)
        {
            // Applies the single ModuleKind-to-contract map to whatever value it is given; nothing
            // here checks the kind.
            return AutoMapper.Mapper.Map<ModuleTypeDataContract>(model);
        }
    }
}
