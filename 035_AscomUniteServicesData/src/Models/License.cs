/*
 * Stores a license in the Platform schema: the uploaded file bytes, its data and signature, the
 * product, the owning site, and the dates it was added and last validated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class License : IAuditedEntity
    {
        /// <summary>
        /// Nullable, so a license row can exist without a signature version.
        /// </summary>
        public int? SignatureVersion { get; set; }

        public DateTime AddedDate { get; set; }

        public byte[] FileContents { get; set; }

        public int Id { get; set; }

        public DateTime? LastValidatedDate { get; set; }

        public string LicenseData { get; set; }

        public string Product { get; set; }

        public byte[] Signature { get; set; }

        public virtual Site Site { get; set; }
    }
}
