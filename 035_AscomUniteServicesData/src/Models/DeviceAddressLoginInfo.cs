/*
 * Links a user to a device address together with an identifier of at most 19 characters; the
 * database does not generate the integer key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class DeviceAddressLoginInfo : IAuditedEntity
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None, the caller must assign a unique Id before insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [MaxLength(19)]
        public string DantelScalarDataSourceIdentifier { get; set; }

        public virtual User User { get; set; }

        public virtual DeviceAddress DeviceAddress { get; set; }
    }
}
