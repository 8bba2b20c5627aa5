using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds information about the Location Condition setup in the database. A Location Condition is a set of conditions required in order for a Notice to be
	///     implicitly located using the information provided by the Service sending the Notice.
	///     If the Notice does not meet these criteria, an incomplete Notice with a Check Notice will be triggered.
	///     A Location Condition is created in the Management Web Console and are used by the Notice Creation scripts to check if the Notice contains
	///     enough information for Implicit location to be activated.
	/// </summary>
	[Schema("StaffAllocation")]
	public class LocationCondition : IAuditedEntity
	{
		#region Constructors

		/// <summary>
		/// Parameterless constructor needed by Entity Framework.
		/// </summary>
		public LocationCondition()
		{
		}

		#endregion

		#region IEntityBase

		#region Entity Properties

		/// <summary>
		/// Identity key filled in by the database on insert.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }

		#endregion Entity Properties

		#endregion


		/// <summary>
		/// Concurrency token checked on update.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The mandatory tag that you set on the Location Condition to determine if the condition needs to be validated when a notice is set up.
		///     FALSE should be chosen if the condition should not be validated and TRUE, if the condition should be validated.
		/// </summary>
		public bool IsEnabled { get; set; }


		/// <summary>
		///     The value that the condition founds its searches upon to do the validation. It is text form.
		/// </summary>
		public string EventValue { get; set; }


		/// <summary>
		///     A reference to the Location that the Location Condition belongs to.
		/// </summary>
		public virtual Location Location { get; set; }


		/// <summary>
		///     A reference to the Service that the Location Condition belongs to.
		/// </summary>
		public virtual Integration Integration { get; set; }


		/// <summary>
		///     The Event Kind that has been defined to be used for Event kind validations.
		/// </summary>
		private readonly ICollection<EventKind> eventKinds = new HashSet<EventKind>();


		/// <summary>
		///     Used for Location Condition type 2. This is the list of Event kinds selected for validation.
		/// </summary>
		public virtual ICollection<EventKind> EventKinds => eventKinds;
	}
}
