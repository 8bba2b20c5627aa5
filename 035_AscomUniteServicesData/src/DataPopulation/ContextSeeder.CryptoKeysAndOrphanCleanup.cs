/*
 * Runs database cleanup steps for the seeder and supplies a helper for reading embedded resources.
 * Each cleanup method opens its own Context from the given connection string, edits tracked
 * entities and saves before the context is disposed, so the steps do not depend on each other.
 * GetManifestResourceStream returns a factory that opens an assembly resource only when it is
 * called.
 */
using System;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Principal;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.DotNet;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    public static partial class ContextSeeder
    {
        #region Fields

        #region Crypto Keys

        // Placeholder: supply the 256-bit key.
        private static readonly byte[] Key = new byte[32];

        // Placeholder: supply the 128-bit initialization vector.
        private static readonly byte[] Vector = new byte[16];

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Repairs locations whose PrimaryOrganization or CurrentOrganization points to an
        /// organization id that no longer exists.
        /// </summary>
        private static void ResetPrimaryAndCurrentOrganizationOfOrphanLocations(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // All organization ids are loaded first so the location query can filter by
                // membership. Include loads each location's Organizations for the fallback below.
                var orgIds = context.Organizations.Select(o => o.Id).ToList();
                var locations = context.Locations.Include(l => l.Organizations).Where(location =>
                    (location.PrimaryOrganization.HasValue && !orgIds.Contains(location.PrimaryOrganization.Value)) ||
                    (location.CurrentOrganization.HasValue && !orgIds.Contains(location.CurrentOrganization.Value)));
                foreach (var location in locations)
                {
                    if (location.PrimaryOrganization.HasValue && !orgIds.Contains(location.PrimaryOrganization.Value))
                    {
                        // When the primary id is dangling and the current id is valid, the primary
                        // takes the current id and the current check is skipped, because it
                        // already holds a valid id.
                        if (location.CurrentOrganization.HasValue && orgIds.Contains(location.CurrentOrganization.Value))
                        {
                            location.PrimaryOrganization = location.CurrentOrganization;
                            continue;
                        }

                        // Otherwise the primary falls back to the first linked organization, or to
                        // null when there is none. Example: primary 7 and current 9 are both
                        // missing and the location links organizations 3 and 5. The primary
                        // becomes whichever of those FirstOrDefault returns, and the current id
                        // then copies it.
                        location.PrimaryOrganization = location.Organizations.FirstOrDefault()?.Id;
                    }

                    if (location.CurrentOrganization.HasValue && !orgIds.Contains(location.CurrentOrganization.Value))
                    {
                        // The current organization copies the primary, which may have just been
                        // repaired or set to null.
                        location.CurrentOrganization = location.PrimaryOrganization;
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Renames the CodeBlue category to CodeB on alerts and alert templates; alerts without a
        /// category are not changed.
        /// </summary>
        private static void RemoveCodeBlueFromAlertsAndAlertTemplates(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                foreach (var alert in context.Alerts)
                {
                    if (alert.Category.HasValue)
                    {
                        if (alert.Category.Value == AlertCategory.CodeBlue)
                        {
                            alert.Category = AlertCategory.CodeB;
                        }
                    }
                }

                // Alerts are saved before templates are processed, so a failure in the template
                // pass leaves the alert changes committed.
                context.SaveChanges();

                foreach (var alertTemplate in context.AlertTemplates)
                {
                    if (alertTemplate.Category.HasValue)
                    {
                        if (alertTemplate.Category.Value == AlertCategory.CodeBlue)
                        {
                            alertTemplate.Category = AlertCategory.CodeB;
                        }
                    }

                    // This runs for every template, including templates without a Category. It is
                    // a plain substring replacement, so "CodeBlue,Fire" becomes "CodeB,Fire", and
                    // CategoryList must be non-null.
                    alertTemplate.CategoryList = alertTemplate.CategoryList.Replace("CodeBlue", "CodeB");
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// The resource is not opened here. Each call of the returned delegate opens a new stream
        /// from this assembly, which the caller must dispose, and returns null when no resource has
        /// that name.
        /// </summary>
        private static Func<Stream> GetManifestResourceStream(string templateFile)
        {
            return () => { return Assembly.GetExecutingAssembly().GetManifestResourceStream(templateFile); };
        }

        /// <summary>
        /// A property bag with no behavior that holds one device address: its id, kind and address
        /// fields.
        /// </summary>
        private class DeviceAddressInfo
        {
            #region Public Properties

            public int DeviceAddressId { get; set; }

            public int Kind { get; set; }

            public string CategoryIp { get; set; }

            public string ModuleUrl { get; set; }

            public string Service { get; set; }

            public string NumberAddress { get; set; }

            #endregion
        }


        #endregion
    }
}
