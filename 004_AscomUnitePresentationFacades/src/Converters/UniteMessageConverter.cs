/*
 * Converts Unite messages both ways between the presentation model and the service data contract
 * with AutoMapper, and copies one model onto another. In the model-to-contract direction, the two
 * numeric priority fields are set from the model's priority kind after mapping. The static
 * constructor runs MapperInitializer.Initialize before the first conversion.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;

    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class UniteMessageConverter
    {
        static UniteMessageConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// protect(false) sits in the finally block, so it always follows protect(true), even if
        /// mapping throws.
        /// </summary>
        public static void Project(this UniteMessageModel source, UniteMessageModel target, Action<bool> protect)
        {
            protect(true);

            try
            {
                source.Project(target);
            }
            finally
            {
                protect(false);
            }
        }

        public static void Project(this UniteMessageModel source, UniteMessageModel target)
        {
            Mapper.Map(source, target);
        }

        public static UniteMessageDataContract Convert(this UniteMessageModel dataModel)
        {
            var dataContract = Mapper.Map<UniteMessageDataContract>(dataModel);
            // Overrides whatever the mapper wrote to UspPriority and UsdPriority: High gives 7 and
            // 4, Normal gives 6 and 3, Low gives 5 and 3. Any other kind keeps the mapped values.
            switch (dataModel.PriorityKind)
            {
                case (UniteMessagePriorityKindModel.High):
                    dataContract.UspPriority = 7;
                    dataContract.UsdPriority = 4;
                    break;
                case UniteMessagePriorityKindModel.Normal:
                    dataContract.UspPriority = 6;
                    dataContract.UsdPriority = 3;
                    break;
                case UniteMessagePriorityKindModel.Low:
                    dataContract.UspPriority = 5;
                    dataContract.UsdPriority = 3;
                    break;
            }

            return dataContract;
        }

        public static UniteMessageModel Convert(this UniteMessageDataContract dataContract)
        {
            return Mapper.Map<UniteMessageModel>(dataContract);
        }
    }
}
