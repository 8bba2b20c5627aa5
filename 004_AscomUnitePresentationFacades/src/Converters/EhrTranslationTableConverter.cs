using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ascom.Unite.Presentation.Facades.Models;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// Provides conversion methods for converting models from/to their respective values.
    /// </summary>
    public static class EhrTranslationTableConverter
    {
        /// <summary>
        /// Converts the originated ehr translation table model to a new ehr translation table model.
        /// </summary>
        /// <param name="model">The originated model.</param>
        /// <param name="fileName">The filename used to originated the model from.</param>
        /// <param name="rawTranslationData">The raw data.</param>
        /// <returns>The new model.</returns>
        public static EhrTranslationTableModel Convert(this EhrTranslationTableModel model, string fileName, List<string[]> rawTranslationData)
        {
            // The file's rows replace the table's contents, and only the Id is kept from the
            // previous model. A null model gives Id 0. A null row list throws.
            return new EhrTranslationTableModel()
            {
                FileName = fileName,
                Id = (model == null) ? 0 : model.Id,                
                TranslationData = rawTranslationData.Select(rawDataRow => EhrTranslationDataConverter.Convert(rawDataRow)).ToList()
            };
        }

        /// <summary>
        /// Convert a model to its CSV values.
        /// </summary>
        /// <param name="model">The EHR translation table.</param>
        /// <param name="delimiter">The delimiter.</param>        
        /// <returns>The CSV rows</returns>
        public static string Convert(this EhrTranslationTableModel model, char delimiter)
        {
            // Rows are joined with CRLF and there is no trailing newline. An empty table gives an
            // empty string. Each row is appended with string concatenation, so the cost grows
            // quadratically with the row count.
            string rawTableContent = string.Empty;
            foreach (EhrTranslationDataModel row in model.TranslationData)
            {
                // Content length is used to decide whether a separator is needed. A first row that
                // converts to an empty string would therefore get no newline before the second
                // row.
                if (rawTableContent.Length > 0)
                {
                    rawTableContent = rawTableContent + "\r\n" + EhrTranslationDataConverter.Convert(row, delimiter);
                }
                else
                {
                    rawTableContent = EhrTranslationDataConverter.Convert(row, delimiter);
                }
            }

            return rawTableContent;
        }
    }
}
