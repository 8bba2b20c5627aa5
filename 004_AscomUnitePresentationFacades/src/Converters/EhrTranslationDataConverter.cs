using System;
using Ascom.Unite.Presentation.Facades.Models;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// Provides conversion methods for converting models from/to their respective values.
    /// </summary>
    public static class EhrTranslationDataConverter
    {
        /// <summary>
        /// Convert model to its CSV value.
        /// </summary>
        /// <param name="model">The EHR translation data.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <returns>The CSV row.</returns>
        public static string Convert(this EhrTranslationDataModel model, char delimiter)
        {
            // A row is three or four fields. The comment field is written only when Comment is
            // non-null, so an empty comment still adds a trailing delimiter. Example:
            // a,b,True,note. Fields are not quoted, so a delimiter inside a value shifts the
            // columns.
            if (model.Comment != null)
            {
                return model.Value + delimiter + model.Translation + delimiter + model.Default + delimiter + model.Comment;
            }

            return model.Value + delimiter + model.Translation + delimiter + model.Default;
        }

        /// <summary>
        /// Convert an String array containing CSV values into an EHR translation model
        /// </summary>
        /// <param name="rawTranslationData">The raw data</param>
        /// <returns>The EHR translation model</returns>
        public static EhrTranslationDataModel Convert(this string[] rawTranslationData)
        {
            bool @default = false;
            // A value that does not parse, such as "yes" or an empty string, leaves Default false.
            // The array must have at least three entries, or indexing throws.
            bool.TryParse(rawTranslationData[2], out @default);

            EhrTranslationDataModel result = new EhrTranslationDataModel()
            {                
                Value = rawTranslationData[0],
                Translation = rawTranslationData[1],                
                Default = @default
            };

            // Comment column is optional in the CSV file
            if (rawTranslationData.Length == 4)
            {
                // The comment is read only when there are exactly four fields. A row with five or
                // more fields drops everything after the third.
                result.Comment = rawTranslationData[3];
            }

            return result;
        }
    }
}
