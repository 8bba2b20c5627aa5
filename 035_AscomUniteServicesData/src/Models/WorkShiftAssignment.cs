using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all Work Shift Assignments set up in the database,
	///     or rather User Assignments for a specific Work Shift.
	///     By using a Work Shift Assignment, it is possible to set up who will be working during a specific Work Shift.
	///     This information is used by the Assignment Engine to decide which user in a Team that will
	///     receive a notice, or rather appear as eligible to receive a notice.
	///     Work Shift Assignments are used together with User Assignments and is a part
	///     of Unite's Fixed Assignment System (FAS).
	/// </summary>
	[Schema("StaffAllocation")]
	public class WorkShiftAssignment : IAuditedEntity
	{
		/// <summary>
		/// Public parameterless constructor needed by Entity Framework for materialisation and
		/// proxies.
		/// </summary>
		public WorkShiftAssignment()
		{
		}


		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The mandatory reference to the Work Shift the User Assignment is for.
		/// </summary>
		[Required]
		public virtual WorkShift WorkShift { get; set; }


		/// <summary>
		///     The mandatory reference to the User that is added to the Work Shift Assignment.
		///     The User will be eligible to receive notices in the user interface for the duration of the Work Shift.
		/// </summary>
		[Required]
		public virtual User User { get; set; }


		/// <summary>
		///     The reference to the Team tha is assigned to the Work Shift Assignment.
		///     If no Team reference is set, the User will be notified based on the role set up in User Tab.
		///     If a Team is set, which is the common case, the User will be viewed as a member of that Team.
		///     Configuration will affect which notices the Users show up for.
		/// </summary>
		public virtual Team Team { get; set; }


		/// <summary>
		///     The reference to the Device Address that will be assigned to the Work Shift Assignment.
		///     This is used as a way to view information in the user interface about which Device Address
		///     the user is associated with. It can also be used to change the Users parameters for receiving
		///     notices, such as notifying the User by Telephony which Device Address call them.
		///     A Device Address must belong to the same Organization that the User is part of.
		/// </summary>
		public virtual DeviceAddress DeviceAddress { get; set; }

		/// <summary>
		/// The OwnerId does not point to a connection or device address, instead it will point to different things depending on which task the assignment
		/// has been created by.
		/// </summary>
		public virtual int OwnerId { get; set; }


		/// <summary>
		/// Optional; null when no badge is linked.
		/// </summary>
		public virtual RtlsBadge RtlsBadge { get; set; }


		/// <summary>
		/// HashSet prevents the same combination instance being added twice in memory; database
		/// uniqueness is not shown here.
		/// </summary>
		private readonly ICollection<WorkShiftAssignmentTeamRoleCombination> teamRoleCombinations = new HashSet<WorkShiftAssignmentTeamRoleCombination>();
		public virtual ICollection<WorkShiftAssignmentTeamRoleCombination> TeamRoleCombinations => teamRoleCombinations;
	}
}
