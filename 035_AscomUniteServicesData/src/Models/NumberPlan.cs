/*
 * Groups sites and device addresses under one number plan in the Platform schema, with a
 * rowversion to detect concurrent edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class NumberPlan : IAuditedEntity
    {

        /// <summary>
        /// An int key named Id, taken by EF convention as the primary key and a database identity.
        /// </summary>
        public int Id { get; set; }

        public virtual ICollection<Site> Sites { get; set; } = new HashSet<Site>();

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual ICollection<DeviceAddress> DeviceAddresses { get; set; } = new HashSet<DeviceAddress>();
    }
}
