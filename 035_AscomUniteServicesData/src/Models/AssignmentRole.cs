/*
 * Ties a user role to an assignment area by its plain integer id, with a mandatory flag, a type
 * number, a sort position and a list of event levels. EventLevels starts as an empty collection,
 * so a new role begins with it non-null.
 */
using System.Collections.Generic;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.ObjectModel;

namespace Ascom.Unite.Services.Data.Models;

[Schema("StaffAllocation")]
public class AssignmentRole : IAuditedEntity
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int Id { get; set; }

    [ConcurrencyCheck]
    [Timestamp]
    public byte[] Timestamp { get; set; }

    public int AssignmentAreaId { get; set; }

    public virtual UserRole UserRole { get; set; }

    public bool Mandatory { get; set; }

    public int AssignmentRoleType { get; set; }

    public int SortOrder { get; set; }

    public virtual ICollection<EventLevel> EventLevels { get; set; } = new Collection<EventLevel>();
}
