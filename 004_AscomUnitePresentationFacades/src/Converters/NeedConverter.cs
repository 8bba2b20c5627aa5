/*
 * Converts needs between the SourceNeedDataContract used by the services and NeedModel, and
 * projects one need model onto another, all via AutoMapper after the static constructor has run
 * the mapper initializer.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    #region Usings

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    #endregion

    /// <summary>
    /// 
    /// </summary>
    public static class NeedConverter
    {
        /// <summary>
        /// Initializes the <see cref="NeedConverter"/> class.
        /// </summary>
        static NeedConverter()
        {
            // Because this is a static constructor, Initialize runs before the first Project or
            // Convert call.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this NeedModel source, NeedModel target)
        {
            // Copies into the given target rather than allocating, so its reference stays the
            // same.
            AutoMapper.Mapper.Map<NeedModel, NeedModel>(source, target);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static NeedModel Convert(this SourceNeedDataContract dataContract)
        {
            return AutoMapper.Mapper.Map<NeedModel>(dataContract);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SourceNeedDataContract Convert(this NeedModel model)
        {
            // Builds a new contract for each model.
            return AutoMapper.Mapper.Map<SourceNeedDataContract>(model);
        }
    }
}
