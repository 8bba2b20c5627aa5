/*
 * Models one licensed product from the license payload, with its keyed entries, its module key
 * constraint, and the license-wide issue type and dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.License.Utilities.Models
{
    public enum IssueType
    {
        trialPeriod = 0,
        /// <summary>
        /// The implicit values follow on, so timeLimited is 1 and unlimitedTime is 2.
        /// </summary>
        timeLimited, unlimitedTime
    }

    internal class Product
    {
        private readonly Dictionary<string, LicenseEntry> entries = new Dictionary<string, LicenseEntry>();

        public Dictionary<string, LicenseEntry> LicenseEntries
        {
            get { return this.entries; }
        }

        /// <summary>
        /// The true argument makes any use of this property a compile error.
        /// </summary>
        [Obsolete("This is left for compability reasons. Use LicenseEntries instead", true)]
        public Dictionary<string, string> Entries
        {
            get { return this.entries.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Value); }
        }

        public string ModuleKeyConstraint { get; set; }

        /// <summary>
        /// ValidateSoftwareType sets this flag, and GetLicenseValue requires it to be true.
        /// </summary>
        public bool ModuleKeyConstraintValidated { get; set; }

        public string Type { get; set; }

        public IssueType IssueType { get; set; }

        public DateTime? IssueDateUtc { get; set; }

        public DateTime? ExpireDateUtc { get; set; }

        public string LicenseCode { get; set; }

        public string Name { get; set; }
    }
}
