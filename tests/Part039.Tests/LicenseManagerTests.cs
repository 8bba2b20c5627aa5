/*
 * Creates the internal LicenseManager by reflection around a stub application and calls its
 * ValidateLicenseAwareAttribute. It checks two refusals: one with no licensed products, and one
 * where product 46's entry has the value 0 against a greater-than-0 requirement.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part039.Tests
{
    /// <summary>
    /// The older assign interface shows a licence-aware view only when the licence manager (012)
    /// accepts its attribute; it is internal, so it is reached by name.
    /// </summary>
    public class LicenseManagerTests
    {
        private class LicensedApp : ILicensedApplication
        {
            /// <summary>
            /// Starts empty; a test fills it by product type key before validating.
            /// </summary>
            public IDictionary<string, LicensedProduct> LicensedProducts { get; } = new Dictionary<string, LicensedProduct>();

            /// <summary>
            /// Reload does nothing, so validation sees exactly the dictionary the test set.
            /// </summary>
            public Task ReloadLicensedProducts() => Task.FromResult(0);
        }

        private static bool Validate(ILicensedApplication app, LicenseAwareAttribute attribute)
        {
            // Passing true makes a renamed or missing type fail the test here instead of returning
            // null.
            var type = typeof(ILicensedApplication).Assembly.GetType("Ascom.Unite.Presentation.Common.LicenseManager", true);
            // Activator passes the application to the manager's constructor.
            var manager = System.Activator.CreateInstance(type, app);
            return (bool)type.GetMethod("ValidateLicenseAwareAttribute").Invoke(manager, new object[] { attribute });
        }

        [Fact]
        public void WithoutLicensedProducts_EveryLicenceAwareViewIsRefused()
        {
            var app = new LicensedApp();

            Assert.False(Validate(app, new LicenseAwareAttribute("46", "nUnitsStaffAlloc")));
            Assert.False(Validate(app, new LicenseAwareAttribute("46", "nUnitsStaffAlloc", LicenseAwareAttribute.HasValue.GreaterThan, 0)));
        }

        [Fact]
        public void LicensedValueBelowTheRequirement_IsRefused()
        {
            var app = new LicensedApp();
            app.LicensedProducts["46"] = new LicensedProduct
            {
                Type = "46",
                LicenseEntries = new Dictionary<string, LicenseEntry> { ["nUnitsStaffAlloc"] = new LicenseEntry { Name = "nUnitsStaffAlloc", Value = "0" } },
            };

            // The value "0" is not greater than 0, so the entry being present does not pass on its
            // own.
            Assert.False(Validate(app, new LicenseAwareAttribute("46", "nUnitsStaffAlloc", LicenseAwareAttribute.HasValue.GreaterThan, 0)));
        }
    }
}
