/*
 * Converts message fields between the presentation model and the service data contract in both
 * directions with AutoMapper, each time writing into a newly constructed destination object.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;


namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// 
    /// </summary>
    public static class MessageFieldConverter
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MessageFieldDataContract Convert(this MessageFieldModel model)
        {
            // No static constructor calls MapperInitializer here, so this depends on the static
            // Mapper already being configured when it runs.
            return AutoMapper.Mapper.Map<MessageFieldModel, MessageFieldDataContract>(model, new MessageFieldDataContract());
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="contract"></param>
        /// <returns></returns>
        public static MessageFieldModel Convert(this MessageFieldDataContract contract)
        {
            return AutoMapper.Mapper.Map<MessageFieldDataContract, MessageFieldModel>(contract, new MessageFieldModel());
        }
    }
}
