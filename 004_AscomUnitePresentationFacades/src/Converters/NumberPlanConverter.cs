/*
 * Converts number plans between service contract and presentation model in both directions with
 * AutoMapper.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// Without a static constructor, both methods use whatever configuration the static Mapper
    /// holds at call time.
    /// </summary>
    public static class NumberPlanConverter
    {
        public static NumberPlanModel Convert(this NumberPlanDataContract dataContract)
        {
            return AutoMapper.Mapper.Map<NumberPlanModel>(dataContract);
        }

        public static NumberPlanDataContract Convert(this NumberPlanModel model)
        {
            return AutoMapper.Mapper.Map<NumberPlanDataContract>(model);
        }
    }
}
