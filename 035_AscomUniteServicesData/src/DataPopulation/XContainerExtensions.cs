/*
 * Reads the text of a named direct child element, returning an empty string instead of null when
 * no such child exists.
 */
using System.Xml.Linq;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    internal static class XContainerExtensions
    {
        public static string GetElementValue (this XContainer element, string elementName)
        {
            var childElement = element.Element (elementName);

            if (childElement == null)
                return string.Empty;

            // Value joins all descendant text, so a child with nested elements returns their
            // combined text.
            return childElement.Value;
        }
    }
}
