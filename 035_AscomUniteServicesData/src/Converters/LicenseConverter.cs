/*
 * Builds a license data contract from the stored license, converting its site when present.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class LicenseConverter
    {
        public static LicenseDataContract Convert(this Models.License license)
        {
            // LastValidationResult is always false on the returned contract and is not read from
            // the model, while LastValidatedDate is copied as stored.
            return new LicenseDataContract
            {
                Id = license.Id,
                Site = license.Site != null ? license.Site.Convert() : null,
                AddedDate = license.AddedDate,
                FileContents = license.FileContents,
                LastValidatedDate = license.LastValidatedDate,
                LicenseData = license.LicenseData,
                LastValidationResult = false,
                Product = license.Product,
                Signature = license.Signature,
                SignatureVersion = license.SignatureVersion,
            };
        }
    }
}
