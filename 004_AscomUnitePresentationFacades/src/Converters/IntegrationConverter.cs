/*
 * Converts integrations between data contracts and presentation models. The full conversions go
 * through AutoMapper, while one helper builds a contract that carries only the identifier.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using global::AutoMapper;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    using Models;

    public static class IntegrationConverter
    {
        /// <summary>
        /// Ensures MapperInitializer.Initialize has run before any method here calls Mapper.Map.
        /// </summary>
        static IntegrationConverter()
        {
            MapperInitializer.Initialize();
        }

        public static IntegrationModel Convert(this IntegrationDataContract dataContract)
        {
            return Mapper.Map<IntegrationModel>(dataContract);
        }

        /// <summary>
        /// Performs the full AutoMapper mapping from model to contract.
        /// </summary>
        public static IntegrationDataContract ConvertAlarmManagement(this IntegrationModel model)
        {
            return Mapper.Map<IntegrationDataContract>(model);
        }

        /// <summary>
        /// Only Id is copied, and every other contract property keeps its default. A model with Id
        /// x yields a contract holding x and nothing else.
        /// </summary>
        public static IntegrationDataContract ConvertToIntegrationDataContractWithJustId(this IntegrationModel model)
        {
            return new IntegrationDataContract
            {
                Id = model.Id
            };
        }

        /// <summary>
        /// A separate overload for the lite-with-module contract. C# picks between the two Convert
        /// overloads by the static type of the receiver.
        /// </summary>
        public static IntegrationLiteWithModuleModel Convert(this IntegrationLiteWithModuleDataContract dataContract)
        {
            return Mapper.Map<IntegrationLiteWithModuleModel>(dataContract);
        }
    }
}
