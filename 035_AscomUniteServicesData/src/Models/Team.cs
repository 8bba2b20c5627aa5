using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds the information about Teams.
	///     A Team is a group of workstation users that has the same role.
	///     Example:
	///     Fire department has 50 firefighters that are members of the Team “Firemen”.
	///     When a notice is received, the users in the team “Firemen” are assigned the notice
	///     and notified on it where they are logged in. Users can be a member in multiple teams depending on their roles.
	/// </summary>
	[Schema("StaffAllocation")]
	public class Team : IAuditedEntity
	{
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
		///     The name of the Team.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		///     A field with a default value of 0.
		///     In future version this field must determine if the team is Group or any other kind of category.
		/// </summary>
		[Required]
		public int Kind { get; set; }


		/// <summary>
		///     When set to true, roles is automatically generated and configurable for this Team.
		/// </summary>
		public bool UseRoles { get; set; }


		/// <summary>
		///     The reference to the icon that is assigned to the Team.
		///     This icon will be viewed to the workstation users in the tables view.
		/// </summary>
		public virtual TeamIcon UploadedIcon { get; set; }


		/// <summary>
		/// Optional reference; a team may exist without an assignment area.
		/// </summary>
		public virtual AssignmentArea AssignmentArea { get; set; }

		/// <summary>
		/// Empty constructor kept public so Entity Framework can materialise rows and create
		/// lazy-loading proxies.
		/// </summary>
		public Team()
		{
		}
	}
}
