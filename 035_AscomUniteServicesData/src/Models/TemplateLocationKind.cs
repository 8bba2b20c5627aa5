/*
 * Entity pairing a Guid Id with an integer Kind; with no key attribute, the Id property becomes
 * the key through the naming convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class TemplateLocationKind : IAuditedGuidEntity
    {

        public Guid Id { get; set; }

        public int Kind { get; set; }
    }
}
