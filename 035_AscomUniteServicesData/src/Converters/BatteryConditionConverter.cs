/*
 * Maps a BatteryCondition to its contract and copies the comparison and value back, rejecting null
 * arguments in both directions.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class BatteryConditionConverter
    {
        public static BatteryConditionDataContract Convert(this BatteryCondition batteryCondition)
        {
            if (batteryCondition == null)
            {
                throw new ArgumentNullException(nameof(batteryCondition));
            }

            // Integration.Id is read directly, so the condition's Integration must be loaded and
            // non-null, or this throws NullReferenceException.
            return new BatteryConditionDataContract
            {
                Value = batteryCondition.Value,
                Comparison = batteryCondition.Comparison,
                IntegrationId = batteryCondition.Integration.Id
            };
        }

        public static void Populate(this BatteryCondition target, BatteryConditionDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Only Comparison and Value are copied back; the contract's IntegrationId does not
            // change the integration link.
            target.Comparison = source.Comparison;
            target.Value = source.Value;
        }
    }
}
