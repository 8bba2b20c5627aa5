/*
 * Maps Unite message archive items both ways between data contracts and presentation models
 * through AutoMapper, and copies one model's values onto an existing model. The three-argument
 * Project wraps that copy in calls to a callback supplied by the caller. The static constructor
 * runs MapperInitializer.Initialize before any member here first runs.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;

    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class UniteMessageArchiveItemConverter
    {
        static UniteMessageArchiveItemConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Calls protect with true before the copy and with false in the finally block, so the
        /// false call comes even when mapping throws.
        /// </summary>
        public static void Project(this UniteMessageArchiveItemModel source, UniteMessageArchiveItemModel target, Action<bool> protect)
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

        public static void Project(this UniteMessageArchiveItemModel source, UniteMessageArchiveItemModel target)
        {
            Mapper.Map(source, target);
        }

        public static UniteMessageArchiveItemDataContract Convert(this UniteMessageArchiveItemModel dataModel)
        {
            return Mapper.Map<UniteMessageArchiveItemDataContract>(dataModel);
        }

        public static UniteMessageArchiveItemModel Convert(this UniteMessageArchiveItemDataContract dataContract)
        {
            return Mapper.Map<UniteMessageArchiveItemModel>(dataContract);
        }
    }
}
