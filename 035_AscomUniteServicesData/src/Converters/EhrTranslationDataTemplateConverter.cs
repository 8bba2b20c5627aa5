/*
 * Instantiates EhrTranslationData from a translation template by copying its value, comment,
 * translation and default flag.
 */
using System;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrTranslationDataTemplateConverter
    {
        public static EhrTranslationData Converter(this EhrTranslationDataTemplate ehrTranslationDataTemplate)
        {
            if (ehrTranslationDataTemplate == null)
            {
                throw new ArgumentNullException(nameof(ehrTranslationDataTemplate));
            }

            // The new entry's own Id stays at its default. TemplateId keeps the template's Id as
            // the link back to its source.
            var ehrTranslationData = new EhrTranslationData
            {
                TemplateId = ehrTranslationDataTemplate.Id,
                Value = ehrTranslationDataTemplate.Value,
                Comment = ehrTranslationDataTemplate.Comment,
                Translation = ehrTranslationDataTemplate.Translation,
                Default = ehrTranslationDataTemplate.Default
            };

            return ehrTranslationData;
        }
    }
}
