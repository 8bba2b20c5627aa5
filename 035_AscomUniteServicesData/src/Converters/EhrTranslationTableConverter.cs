/*
 * Converts a translation table and its rows between the model and the data contract. Each row is
 * handed to the matching EhrTranslationDataConverter overload through Select. Both directions
 * reject a null table with ArgumentNullException.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrTranslationTableConverter
    {
        public static EhrTranslationTableDataContract Convert(this EhrTranslationTable ehrTranslationTable)
        {
            if (ehrTranslationTable == null)
            {
                throw new ArgumentNullException(nameof(ehrTranslationTable));
            }

            // ToList materialises the converted rows, so the contract holds a list rather than a
            // deferred query over the model. A null row makes the row converter throw
            // ArgumentNullException.
            var ehrTranslationDataList = ehrTranslationTable.TranslationData
                .Select(item => item.Convert()).ToList();

            return new EhrTranslationTableDataContract
            {
                Id = ehrTranslationTable.Id,
                Filename = ehrTranslationTable.Filename,
                TranslationData = ehrTranslationDataList,
                TemplateId = ehrTranslationTable.TemplateId
            };
        }

        public static EhrTranslationTable Convert(this EhrTranslationTableDataContract ehrTranslationTable)
        {
            if (ehrTranslationTable == null)
            {
                throw new ArgumentNullException(nameof(ehrTranslationTable));
            }

            var ehrTranslationDataList = ehrTranslationTable.TranslationData
                .Select(item => item.Convert()).ToList();

            // Unlike the other direction, TemplateId is not assigned here, so the model keeps its
            // default TemplateId after conversion.
            return new EhrTranslationTable
            {
                Id = ehrTranslationTable.Id,
                Filename = ehrTranslationTable.Filename,
                TranslationData = ehrTranslationDataList
            };
        }
    }
}
