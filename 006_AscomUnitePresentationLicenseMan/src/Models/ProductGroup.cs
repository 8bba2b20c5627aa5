#region Imports

using System.Collections.Generic;
using System.Linq;

#endregion

namespace Ascom.Unite.Presentation.LicenseManagement.Models
{
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    ///   The product group.
    /// </summary>
    public class ProductGroup
    {
        /// <summary>
        ///   The license entries.
        /// </summary>
        private readonly IEnumerable<LicenseEntry> licenseEntries;

        /// <summary>
        ///   Initializes a new instance of the <see cref="ProductGroup" /> class.
        /// </summary>
        /// <param name="name">
        ///   The name.
        /// </param>
        /// <param name="licenseId">
        /// The license id.
        /// </param>
        /// <param name="licenseLastValidationResult">The license last validation result.</param>
        /// <param name="siteId">
        /// The site id.
        /// </param>
        /// <param name="licenseEntries">
        ///   The license entries.
        /// </param>
        /// <param name="moduleKeyConstraintValidated">Whether the module key constraint is validated.</param>
        public ProductGroup(string name, int licenseId, bool licenseLastValidationResult, int siteId, IEnumerable<LicenseEntry> licenseEntries, bool moduleKeyConstraintValidated)
        {
            // Materialized once so VisibleLicenseEntries does not re-enumerate a deferred query;
            // an existing array is reused without copying.
            this.licenseEntries = licenseEntries as LicenseEntry[] ?? licenseEntries.ToArray();

            this.Name = name;
            this.LicenseId = licenseId;
            this.LastValidationResult = licenseLastValidationResult;
            this.ModuleKeyConstraintValidated = moduleKeyConstraintValidated;
            this.SiteId = siteId;
        }

        #region Properties
        /// <summary>
        ///   Gets the name.
        /// </summary>
        /// <value>
        ///   The name.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        ///   Gets the license id.
        /// </summary>
        /// <value>
        ///   The license id.
        /// </value>
        public int LicenseId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [last validation result].
        /// </summary>
        /// <value><c>true</c> if [last validation result]; otherwise, <c>false</c>.</value>
        public bool LastValidationResult { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the module key constraint is validated.
        /// </summary>
        public bool ModuleKeyConstraintValidated { get; private set; }
        /// <summary>
        ///   Gets the visible license entries.
        /// </summary>
        public IEnumerable<LicenseEntry> VisibleLicenseEntries
        {
            get
            {
                // Filtered on each read, so changes to an entry's Visibility show up on the next
                // enumeration.
                return this.licenseEntries.Where(le => le.Visibility);
            }
        }

        #region SiteId
        /// <summary>
        /// Gets the site id.
        /// </summary>
        public int SiteId { get; private set; } 
        #endregion
        #endregion
    }
}
