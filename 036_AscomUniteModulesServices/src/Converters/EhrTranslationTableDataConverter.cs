/*
 * Converts one service EHR translation entry into a module array entry by copying Translation and
 * Value; its Default flag is not copied, because EhrTranslationTableConverter reads that flag
 * itself into TranslationDefault.
 */
using System;
using Ascom.Unite.Modules.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class EhrTranslationTableDataConverter
    {
        public static TranslationDataArrayDataContract Convert(this Ascom.Unite.Services.DataContracts.EhrTranslationDataDataContract serviceDataContract)
        {
            if (serviceDataContract == null)
            {
                throw new ArgumentNullException(nameof(serviceDataContract));
            }

            TranslationDataArrayDataContract result = new TranslationDataArrayDataContract
            {
                Translation = serviceDataContract.Translation,
                Value = serviceDataContract.Value
            };

            return result;
        }
    }
}
