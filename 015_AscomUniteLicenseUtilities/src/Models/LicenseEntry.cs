/*
 * Holds one Key element of a product: its name, presentation, visibility, and the text and
 * presentation of its Value child, each read only when present.
 */
using System.Xml.Linq;

namespace Ascom.Unite.License.Utilities.Models
{
    internal class LicenseEntry
    {
        internal LicenseEntry()
        {
        }

        internal LicenseEntry(XElement element)
        {
            var nameAttribute = element.Attribute("name");
            if (nameAttribute != null)
            {
                this.Name = nameAttribute.Value;
            }

            var presentationAttribute = element.Attribute("presentation");
            if (presentationAttribute != null)
            {
                this.Presentation = presentationAttribute.Value;
            }

            var visibilityAttribute = element.Attribute("visibility");
            // The entry is visible unless the attribute is exactly hide; the check is
            // case-sensitive, so Hide still leaves it visible.
            this.Visibility = visibilityAttribute == null || visibilityAttribute.Value != "hide";
            var valueElement = element.Element("Value");

            // Without a Value child, Value stays null, and GetLicenseValue then returns null for
            // this key.
            if (valueElement != null)
            {
                this.Value = valueElement.Value;
                var valuePresentationAttribute = valueElement.Attribute("presentation");
                if (valuePresentationAttribute != null)
                {
                    this.ValuePresentation = valuePresentationAttribute.Value;
                }
            }
        }

        public string Name { get; set; }

        public string Presentation { get; set; }

        public bool Visibility { get; set; }

        public string Value { get; set; }

        public string ValuePresentation { get; set; }
    }
}
