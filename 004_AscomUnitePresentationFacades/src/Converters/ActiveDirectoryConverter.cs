using System;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// Defines the <see cref="ActiveDirectoryConverter" />.
    /// </summary>
    public static class ActiveDirectoryConverter
    {
        /// <summary>
        /// Initializes static members of the <see cref="ActiveDirectoryConverter"/> class.
        /// </summary>
        static ActiveDirectoryConverter()
        {
            // Runs mapper setup before the first conversion so AutoMapper knows these type maps.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// The finally block guarantees protect(false) runs after protect(true), even when mapping
        /// throws.
        /// </summary>
        public static void Project(this ActiveDirectoryModel source, ActiveDirectoryModel target, Action<bool> protect)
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
        /// Copies into the existing target rather than creating a new model.
        /// </summary>
        public static void Project(this ActiveDirectoryModel source, ActiveDirectoryModel target)
        {
            Mapper.Map(source, target);
        }

        /// <summary>
        /// Convert dataContract object into model object.
        /// </summary>
        /// <param name="dataContract">The dataContract.</param>
        /// <returns>The <see cref="ActiveDirectoryModel"/>.</returns>
        public static ActiveDirectoryModel Convert(this ActiveDirectoryDataContract dataContract)
        {
            return Mapper.Map<ActiveDirectoryModel>(dataContract);
        }

        /// <summary>
        /// Convert model object into data contract object.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The <see cref="ActiveDirectoryDataContract"/>.</returns>
        public static ActiveDirectoryDataContract Convert(this ActiveDirectoryModel model)
        {
            return Mapper.Map<ActiveDirectoryDataContract>(model);
        }
    }
}
