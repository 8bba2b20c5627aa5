/*
 * Copies battery conditions between contract and model by hand; a null input yields null in both
 * directions.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class BatteryConditionConverter
    {
        public static BatteryConditionModel Convert(this BatteryConditionDataContract dataContract)
        {
            if (dataContract == null)
            {
                return null;
            }
            return new BatteryConditionModel
            {
                Comparison = dataContract.Comparison,
                Value = dataContract.Value,
            };
        }

        public static BatteryConditionDataContract Convert(this BatteryConditionModel model)
        {
            if (model == null)
            {
                return null;
            }
            // IntegrationId is copied only from model to contract, so a model built by the reverse
            // Convert leaves IntegrationId at its default value.
            return new BatteryConditionDataContract
            {
                Comparison = model.Comparison,
                Value = model.Value,
                IntegrationId = model.IntegrationId,
            };
        }
    }
}
