/*
 * Builds the module translation table from a service EHR translation table: the id is copied,
 * every entry is mapped through the per-entry converter, and the value of the entry marked as
 * default is lifted into its own field.
 */
using System;
using System.Linq;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using TranslationTableDataContract = Ascom.Unite.Modules.Services.DataContracts.TranslationTableDataContract;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class EhrTranslationTableConverter
    {
        public static TranslationTableDataContract Convert(this Ascom.Unite.Services.DataContracts.EhrTranslationTableDataContract serviceDataContract)
        {
            if (serviceDataContract == null)
            {
                throw new ArgumentNullException(nameof(serviceDataContract));
            }

            // Only the first entry flagged Default counts: with entries A, B (default) and C
            // (default) the table default is B, and with none flagged it is an empty string. A
            // null TranslationData makes FirstOrDefault throw ArgumentNullException.
            EhrTranslationDataDataContract toDefault = serviceDataContract.TranslationData.FirstOrDefault(a => a.Default);

            TranslationTableDataContract result = new TranslationTableDataContract
            {
                Id = serviceDataContract.Id,
                TranslationDefault = toDefault != null ? toDefault.Value : string.Empty,
                TranslationDataArray = serviceDataContract.TranslationData
                    .Select(a => a.Convert())
                    .ToArray()
            };

            return result;
        }
    }
}
