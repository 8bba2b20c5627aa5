/*
 * Lazily reads each Segment element into an EhrMappingTemplate. The template holds plain Guid ids
 * for its EHR element, message field and translation table rather than resolved objects, and
 * optional values become null when their text is empty.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using Models;


    internal static class EhrMappingTemplateReader
    {
        public static IEnumerable<EhrMappingTemplate> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("Segment");

                foreach (var s in segments)
                {
                    // The two optional ids are read once, so the emptiness check and the Guid
                    // conversion see the same text; EhrElementTemplate has no such check and must
                    // hold a valid Guid.
                    var ehrTranslationTableTemplateId = s.GetElementValue("EhrTranslationTableTemplate");
                    var messageFieldTemplateId = s.GetElementValue("MessageFieldTemplate");

                    // An empty MaxLength gives null and an empty IsStatic gives false, but
                    // non-empty text goes through int.Parse and bool.Parse, which throw on values
                    // such as "ten" or "yes".
                    yield return new EhrMappingTemplate
                                     {
                                         MaxLength = !string.IsNullOrEmpty(s.GetElementValue("MaxLength"))
                                                            ? int.Parse(s.GetElementValue("MaxLength"))
                                                            : (int?)null,
                                         IsStatic = !string.IsNullOrEmpty(s.GetElementValue("IsStatic")) && bool.Parse(s.GetElementValue("IsStatic")),
                                         StaticValue = s.GetElementValue("StaticValue"),
                                         Prefix = s.GetElementValue("Prefix"),
                                         Postfix = s.GetElementValue("Postfix"),
                                         EhrElementTemplateId = new Guid(s.GetElementValue("EhrElementTemplate")),
                                         MessageFieldTemplateId = string.IsNullOrEmpty(messageFieldTemplateId) ? (Guid?)null : new Guid(messageFieldTemplateId),
                                         EhrTranslationTableTemplateId = string.IsNullOrEmpty(ehrTranslationTableTemplateId) ? (Guid?)null : new Guid(ehrTranslationTableTemplateId)
                                     };
                }
            }
        }
    }
}
