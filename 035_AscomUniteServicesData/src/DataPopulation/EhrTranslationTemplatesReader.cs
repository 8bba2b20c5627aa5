/*
 * Lazily reads each Segment element into an EhrTranslationTableTemplate with its id, file name and
 * a list of value-to-translation rows. GetTranslationData builds those rows from the segment's
 * TranslationData elements. The stream is read when enumeration starts, and the reader and stream
 * are disposed when it ends.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Models;


    internal static class EhrTranslationTemplatesReader
    {
        public static IEnumerable<EhrTranslationTableTemplate> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("Segment");

                foreach (var s in segments)
                {
                    // Descendants finds TranslationData at any depth under the segment, and ToList
                    // fixes the set before it is converted.
                    var translationData = s.Descendants("TranslationData")
                                           .Select(item => item).ToList();

                    yield return new EhrTranslationTableTemplate
                                     {
                                         Id = new Guid(s.GetElementValue("Id")),
                                         Filename = s.GetElementValue("Filename"),
                                         EhrTranslationDataTemplates = GetTranslationData(translationData)
                                     };
                }
            }
        }

        /// <summary>
        /// Returns a new list in document order. Default falls back to false when its text isn't a
        /// valid bool, while an invalid Id throws FormatException.
        /// </summary>
        private static ICollection<EhrTranslationDataTemplate> GetTranslationData(IEnumerable<XElement> translationDataList)
        {
            var translationData = new List<EhrTranslationDataTemplate>();

            foreach (var td in translationDataList)
            {
                if (!bool.TryParse(td.GetElementValue("Default"), out var isDefault))
                {
                    isDefault = false;
                }

                var data = new EhrTranslationDataTemplate
                {
                    Id = new Guid(td.GetElementValue("Id")),
                    Value = td.GetElementValue("Value"),
                    Translation = td.GetElementValue("Translation"),
                    Comment = td.GetElementValue("Comment"),
                    Default = isDefault
                };

                translationData.Add(data);
            }

            return translationData;
        }
    }
}
