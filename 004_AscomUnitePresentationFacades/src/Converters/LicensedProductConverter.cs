/*
 * Builds a licensed product model from a product data contract by hand. It renames the last
 * validation result and converts the license entry map, entry by entry, into LicenseEntry objects
 * stored under the same keys.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System.Linq;

    using global::AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class LicensedProductConverter
    {
        static LicensedProductConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// A null dataContract throws NullReferenceException on the first property read.
        /// </summary>
        public static LicensedProduct Convert(this ProductDataContract dataContract)
        {
            // The contract's LastValidationResult goes into LicenseLastValidationResult; every
            // other property keeps its name.
            var model = new LicensedProduct
                            {
                                ModuleKeyConstraint = dataContract.ModuleKeyConstraint,
                                Type = dataContract.Type,
                                Name = dataContract.Name,
                                LicenseCode = dataContract.LicenseCode,
                                LicenseId = dataContract.LicenseId,
                                LicenseLastValidationResult = dataContract.LastValidationResult,
                                SiteId = dataContract.SiteId,
                                ModuleKeyConstraintValidated = dataContract.ModuleKeyConstraintValidated
                            };

            // Skipped when the contract has no entries, so the model keeps whatever LicenseEntries
            // value it was constructed with.
            if (dataContract.LicenseEntries != null)
            {
                // Each key is reused unchanged and each value becomes a new LicenseEntry with
                // seven fields copied, so an entry under key k ends up as model.LicenseEntries[k].
                // ToDictionary throws on a duplicate key, and a null value throws when its fields
                // are read.
                model.LicenseEntries = dataContract.LicenseEntries.ToDictionary(
                    kvp => kvp.Key,
                    kvp =>
                        new LicenseEntry
                            {
                                Name = kvp.Value.Name,
                                Presentation = kvp.Value.Presentation,
                                Value = kvp.Value.Value,
                                ValuePresentation = kvp.Value.ValuePresentation,
                                Visibility = kvp.Value.Visibility,
                                ConsumedCount = kvp.Value.ConsumedCount,
                                SoftwareType = kvp.Value.SoftwareType
                            });
            }

            return model;
        }
    }
}
