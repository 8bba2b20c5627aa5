using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all Work Shift set up and saved in the database.
	///     Work Shifts are means to group workstation users into an entity that can be enabled and disabled.
	///     Examples of this is different shifts scheduled over a day, different weekdays or different type of shifts.
	///     Work Shifts are also part of Unite's Fixed Assignment System (FAS) for quick set up when several users are going to be connected to notices at the same time.
	///     A Work Shift is also mandatory to set up User Assignments, which is the base for Unite Integration to handle notices automatically.
	/// </summary>
	[Schema("StaffAllocation")]
	public class WorkShift : IAuditedEntity
	{
		/// <summary>
		/// Collections start empty so callers can add without null checks.
		/// </summary>
		private readonly ICollection<UserAssignment> userAssignments = new HashSet<UserAssignment>();
		private readonly ICollection<WorkShiftAssignment> workShiftAssignments = new HashSet<WorkShiftAssignment>();


		public WorkShift()
		{
		}


		/// <summary>
		/// Identity key filled in by the database on insert.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The name of the Work Shift
		/// </summary>
		[Required]
		public string Name { get; set; }

		/// <summary>
		///     The start time for the Work Shift.
		/// </summary>
		[Required]
		public DateTime Start { get; set; }

		/// <summary>
		///     True when work shift is active and false when it is inactive.
		/// </summary>
		[Required]
		public bool IsActive { get; set; }

		/// <summary>
		///     Tells if the Work Shift has been changed or not. This property is utilized when the Work Shift
		///     is viewed in Unite Configuration.
		/// </summary>
		[Required]
		public bool IsChanged { get; set; }


		/// <summary>
		/// Non-nullable Guid; Guid.Empty until something assigns it.
		/// </summary>
		public Guid UserAssignmentsVersion { get; set; }
		/// <summary>
		/// Navigation for AssignmentArea_Id below; that key is a non-nullable int, so every work
		/// shift must reference an assignment area.
		/// </summary>
		public virtual AssignmentArea AssignmentArea { get; set; }


		public virtual WorkShiftTemplateItem WorkShiftTemplateItem { get; set; }


		/// <summary>
		/// Stored as the enum's underlying integer.
		/// </summary>
		public WorkShiftKindEnum WorkShiftKind { get; set; }


		/// <summary>
		/// Is true if this is the parent work shift. Note that there is only 1 parent work shift per AA
		/// </summary>
		public bool IsBase { get; set; }


		/// <summary>
		///     Semicolon separated list of the integration ids that is unavailable during the period the
		///     work shift is configured for.
		/// </summary>
		public string UnavailableIntegrationIds { get; set; }

		public virtual ICollection<UserAssignment> UserAssignments => userAssignments;

		/// <summary>
		///     References to the Work Shift Assignments (or User Assignments) that are assigned to the Work Shift.
		///     Work shift assignments are User Assignments set up in Management Web Console.
		/// </summary>
		public virtual ICollection<WorkShiftAssignment> WorkShiftAssignments => workShiftAssignments;


		/// <summary>
		/// Binds this scalar as the foreign key of AssignmentArea; renaming either one breaks the
		/// mapping.
		/// </summary>
		[ForeignKey("AssignmentArea")]
		public int AssignmentArea_Id { get; set; }


		/// <summary>
		/// Invariant culture keeps the Start format stable across machines, e.g. "Night 01/31/2020
		/// 22:00:00 - active not changed".
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				System.Globalization.CultureInfo.InvariantCulture,
				"{0} {1} - {2} {3}",
				Name,
				Start,
				IsActive ? "active" : "inactive",
				IsChanged ? "changed" : "not changed"
			);
		}
	}
}
