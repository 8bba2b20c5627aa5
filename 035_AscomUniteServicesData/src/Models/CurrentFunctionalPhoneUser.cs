/*
 * Maps a StaffAllocation row tying a user to a device address within an assignment area, plus
 * module IP, number address and service strings. The key is the pair of area id and user id, and
 * the application supplies both values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class CurrentFunctionalPhoneUser
    {
        /// <summary>
        /// Column Order puts UserId second in the composite key, after AssignmentAreaId at order 0,
        /// so a given user can appear at most once per area.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int UserId { get; set; }

        public virtual User User { get; set; }

        public int DeviceAddressId { get; set; }

        public virtual DeviceAddress DeviceAddress { get; set; }

        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AssignmentAreaId { get; set; }

        public virtual AssignmentArea AssignmentArea { get; set; }

        public string ModuleIp { get; set; }

        public string NumberAddress { get; set; }

        public string Service { get; set; }
    }
}
