/*
 * Plain data holder for a licensed product and its entries keyed by string; it does not derive
 * from NotificationModel, so none of its setters report changes.
 */
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LicensedProduct
    {
        public Dictionary<string, LicenseEntry> LicenseEntries { get; set; }

        public string ModuleKeyConstraint { get; set; }

        public string Type { get; set; }

        public string LicenseCode { get; set; }

        public string Name { get; set; }

        public int LicenseId { get; set; }

        public bool LicenseLastValidationResult { get; set; }

        public IEnumerable<LicenseEntry> VisibleLicenseEntries
        {
            get
            {
                // Returns every value in LicenseEntries regardless of each entry's Visibility;
                // LicenseEntries starts null, so it must be assigned before this is read.
                return this.LicenseEntries.Values;
            }
        }

        public int SiteId { get; set; }

        public bool ModuleKeyConstraintValidated { get; set; }
    }
}
