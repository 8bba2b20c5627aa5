/*
 * Maps a service battery qualification onto the module RTLS battery condition by copying its
 * comparison and value unchanged.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using ServiceBatteryQualificationDataContract = Ascom.Unite.Services.DataContracts.BatteryConditionDataContract;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class BatteryConditionConverter
    {
        /// <summary>
        /// There is no null guard, so a null source throws NullReferenceException as soon as
        /// Comparison is read.
        /// </summary>
        public static RtlsBatteryConditionDataContract Convert(this ServiceBatteryQualificationDataContract source)
        {
            var conversion = new RtlsBatteryConditionDataContract
            {
                Comparison = source.Comparison,
                Value = source.Value
            };
            return conversion;
        }
    }
}
