using System;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// Defines the <see cref="AccessRightGroupConverter" />.
    /// </summary>
    public static class AccessRightGroupConverter
    {
        /// <summary>
        /// Initializes static members of the <see cref="AccessRightGroupConverter"/> class.
        /// </summary>
        static AccessRightGroupConverter()
        {
            // Runs mapper setup before the first conversion so AutoMapper knows these type maps.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Convert dataContract object into model object.
        /// </summary>
        /// <param name="dataContract">The dataContract.</param>
        /// <returns>The <see cref="AccessRightGroupModel"/>.</returns>
        public static AccessRightGroupModel Convert(this AccessRightGroupDataContract dataContract)
        {
            return Mapper.Map<AccessRightGroupModel>(dataContract);
        }

        /// <summary>
        /// Convert model object into data contract object.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The <see cref="AccessRightGroupDataContract"/>.</returns>
        public static AccessRightGroupDataContract Convert(this AccessRightGroupModel model)
        {
            return Mapper.Map<AccessRightGroupDataContract>(model);
        }

        /// <summary>
        /// Calls protect(true) before mapping and protect(false) afterwards, even when mapping
        /// throws, so the guard is never left on.
        /// </summary>
        public static void Project(this AccessRightGroupModel source, AccessRightGroupModel target, Action<bool> protect)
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

        /// <summary>
        /// Maps into the existing target instance, keeping its identity for any bindings.
        /// </summary>
        public static void Project(this AccessRightGroupModel source, AccessRightGroupModel target)
        {
            Mapper.Map(source, target);
        }
    }
}
