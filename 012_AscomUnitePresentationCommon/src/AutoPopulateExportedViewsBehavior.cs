/*
 * Fills a Prism region with MEF-exported controls whose registration metadata names that region.
 * Controls are skipped when their type carries license or claims attributes that the current
 * license or signed-in user does not satisfy. The same pass runs when MEF satisfies or recomposes
 * the imports and when Prism attaches the behavior. A call made before a region exists simply
 * returns, and views already present are not added twice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Common
{
    /// <summary>
    /// Region behavior that auto-populates a region with MEF exports
    /// if they are marked with a <see cref="ViewExportAttribute"/> and have a matching RegionName value.
    /// </summary>
    [Export(typeof(AutoPopulateExportedViewsBehavior))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AutoPopulateExportedViewsBehavior : RegionBehavior, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Recomposition lets MEF replace this sequence when exports change, which calls
        /// OnImportsSatisfied again and so runs another population pass.
        /// </summary>
        [ImportMany(AllowRecomposition = true)]
        public IEnumerable<Lazy<Control, IViewRegionRegistration>> RegisteredViews { get; set; }
        
        /// <summary>
        /// Executed when import satisfied
        /// </summary>
        public void OnImportsSatisfied()
        {
            this.AddRegisteredViews();
        }

        protected override void OnAttach()
        {
            this.AddRegisteredViews();
        }

        /// <summary>
        /// Looks up for registered views with a <see cref="ViewExportAttribute.RegionName"/> value
        /// matching this instance's <see cref="RegionBehavior.Region"/>'s name, and adds them to the region.
        /// </summary>
        private void AddRegisteredViews()
        {
            // Before attachment there is no region to match or add to, so an import-time call does
            // nothing and the work waits for OnAttach.
            if (this.Region == null)
            {
                return;
            }
            
            var licenseManager = new LicenseManager(Application.Current as ILicensedApplication);
            // Claims are read once per pass and reused for every registration's checks.
            var claims = ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.ToList();
            foreach (var registration in this.RegisteredViews)
            {
                bool applyOnClaim = true;
                bool applyOnLicense = true;

                // Reading Value creates the export, and the attributes of its runtime type are
                // inspected. Every LicenseAware attribute must validate, so the first failure
                // excludes the view. A type without such attributes passes.
                foreach (LicenseAwareAttribute attribute in registration.Value.GetType().GetCustomAttributes().Where(attribute => attribute is LicenseAwareAttribute))
                {
                    if (!licenseManager.ValidateLicenseAwareAttribute(attribute))
                    {
                        applyOnLicense = false;
                        break;
                    }
                }

                foreach (ClaimsAwareAttribute attribute in
                    registration.Value.GetType().GetCustomAttributes()
                        .Where(attribute => attribute is ClaimsAwareAttribute))
                {
                    // Each ClaimsAware attribute must match at least one of the user's claims by
                    // type and value, compared without scope.
                    if (!claims.Any(claim => claim.EqualsWithoutScope(attribute.ClaimType, attribute.ClaimValue)))
                    {
                        applyOnClaim = false;
                        break;
                    }
                }

                if (applyOnClaim && applyOnLicense && registration.Metadata.RegionName == this.Region.Name)
                {
                    Control view = registration.Value;
                    // Prevents the same instance being added again when both OnImportsSatisfied
                    // and OnAttach run a pass.
                    if (!this.Region.Views.Contains(view))
                    {
                        this.Region.Add(view);
                    }
                }
            }
        }
    }
}
