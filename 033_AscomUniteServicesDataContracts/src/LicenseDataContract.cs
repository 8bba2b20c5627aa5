/*
 * Plain license record holding a license data string, product, added date, an optional
 * last-validated date with the last validation result, a site, raw file bytes, and a signature
 * with an optional signature version.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;

    public class LicenseDataContract
    {
        public int Id { get; set; }

        public string LicenseData { get; set; }

        public string Product { get; set; }

        public DateTime AddedDate { get; set; }

        public DateTime? LastValidatedDate { get; set; }

        public virtual SiteDataContract Site { get; set; }

        public byte[] FileContents { get; set; }

        public byte[] Signature { get; set; }

        public int? SignatureVersion { get; set; }

        public bool LastValidationResult { get; set; }
    }
}
