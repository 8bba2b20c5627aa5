/*
 * Maps EHR translation rows in both directions between the EhrTranslationData model and
 * EhrTranslationDataDataContract. Both methods are Convert extension overloads, so the static type
 * of the argument picks the direction. Each throws ArgumentNullException on a null argument rather
 * than returning null.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrTranslationDataConverter
    {
        /// <summary>
        /// Id, Comment, Default, Value, Translation and TemplateId are copied one to one, with no
        /// trimming or defaulting.
        /// </summary>
        public static EhrTranslationData Convert(this EhrTranslationDataDataContract ehrTranslationDataDataContract)
        {
            if (ehrTranslationDataDataContract == null)
            {
                throw new ArgumentNullException(nameof(ehrTranslationDataDataContract));
            }

            return new EhrTranslationData
            {
                Id = ehrTranslationDataDataContract.Id,
                Comment = ehrTranslationDataDataContract.Comment,
                Default = ehrTranslationDataDataContract.Default,
                Value = ehrTranslationDataDataContract.Value,
                Translation = ehrTranslationDataDataContract.Translation,
                TemplateId = ehrTranslationDataDataContract.TemplateId
            };
        }

        /// <summary>
        /// The parameter holds a model, although its name matches the other overload's. The same
        /// six values are copied in a different order, so the two overloads mirror each other for
        /// these fields.
        /// </summary>
        public static EhrTranslationDataDataContract Convert(this EhrTranslationData ehrTranslationDataDataContract)
        {
            if (ehrTranslationDataDataContract == null)
            {
                throw new ArgumentNullException(nameof(ehrTranslationDataDataContract));
            }

            return new EhrTranslationDataDataContract
            {
                Id = ehrTranslationDataDataContract.Id,
                Comment = ehrTranslationDataDataContract.Comment,
                TemplateId = ehrTranslationDataDataContract.TemplateId,
                Default = ehrTranslationDataDataContract.Default,
                Value = ehrTranslationDataDataContract.Value,
                Translation = ehrTranslationDataDataContract.Translation
            };
        }
    }
}
