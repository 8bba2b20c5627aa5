/*
 * Answers license questions against the products an ILicensedApplication exposes. GetLicensedValue
 * looks a value up by product key and entry key and parses it as an integer, and
 * ValidateLicenseRequirement applies a caller's predicate to that number.
 * ValidateLicenseAwareAttribute instead matches products by their Type and compares the entry
 * against the attribute's value.
 */
using System;
using System.Linq;

namespace Ascom.Unite.Presentation.Common
{
    internal class LicenseManager
    {
        private readonly ILicensedApplication app;

        public LicenseManager(ILicensedApplication app)
        {
            if (app == null)
            {
                throw new ArgumentNullException(nameof(app));
            }

            this.app = app;
        }

        /// <summary>
        /// Returns null when the product key is absent, the entry key is absent, or the entry text
        /// is not an integer, so callers cannot tell these cases apart.
        /// </summary>
        public int? GetLicensedValue(string softwareType, string key)
        {
            var products = app.LicensedProducts;

            if (!products.ContainsKey(softwareType))
            {
                return null;
            }

            if (!products[softwareType].LicenseEntries.ContainsKey(key))
            {
                return null;
            }

            return int.TryParse(products[softwareType].LicenseEntries[key].Value, out var value) ? value : (int?)null;
        }

        public bool ValidateLicenseRequirement(string softwareType, string key, Func<int, bool> comparer)
        {
            var value = GetLicensedValue(softwareType, key);
            // A missing or unparsable value fails the requirement without comparer ever being
            // called.
            return value.HasValue && comparer(value.Value);
        }

        public bool ValidateLicenseAwareAttribute(LicenseAwareAttribute attribute)
        {
            if (!app.LicensedProducts.Values.Any(product => product.Type == attribute.SoftwareType && product.LicenseEntries.ContainsKey(attribute.Key)))
            {
                return false;
            }

            // An attribute with no comparer only requires the entry to exist.
            if (!attribute.Comparer.HasValue)
            {
                return true;
            }

            if (!int.TryParse(app.LicensedProducts.Values.Single(p => p.Type == attribute.SoftwareType).LicenseEntries.Single(e => e.Key == attribute.Key).Value.Value, out var value))
            {
                return false;
            }

            // The licensed value is compared with attribute.Value: with an attribute value of 5,
            // EqualTo passes only at 5, GreaterThan only at 6 or more, and LessThan only at 4 or
            // less; any other comparer value passes.
            switch (attribute.Comparer.Value)
            {
                case LicenseAwareAttribute.HasValue.EqualTo:
                    if (attribute.Value != value)
                    {
                        return false;
                    }

                    break;
                case LicenseAwareAttribute.HasValue.GreaterThan:
                    if (attribute.Value >= value)
                    {
                        return false;
                    }

                    break;
                case LicenseAwareAttribute.HasValue.LessThan:
                    if (attribute.Value <= value)
                    {
                        return false;
                    }

                    break;
            }

            return true;
        }
    }
}
