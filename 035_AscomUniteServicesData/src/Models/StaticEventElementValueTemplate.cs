/*
 * Entity Framework entity holding a fixed string value for an event element, optionally linked to
 * an event template, an element template and an integration template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class StaticEventElementValueTemplate : IAuditedGuidEntity
    {
        /// <summary>
        /// The Guid is not generated, so the application assigns it before saving.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public virtual EventTemplate EventTemplate { get; set; }

        public virtual EventElementTemplate EventElementTemplate { get; set; }

        public virtual IntegrationTemplate IntegrationTemplate { get; set; }

        public string StaticValue { get; set; }
    }
}
