/*
 * Holds an audited event kind in the StaffAllocation schema, keyed by a GUID that no constructor
 * here assigns.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     A model class for Event Kind.
	/// </summary>
	[Schema("StaffAllocation")]
	public class EventKind : IAuditedGuidEntity
	{
		#region Public Properties

		[Key]
		public Guid Id { get; set; }


		/// <summary>
		/// Row version that EF checks on update, so saving a stale copy throws a concurrency
		/// exception.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		public string Name { get; set; }


		public int AssignmentRule { get; set; }


		public string Description { get; set; }


		public string EventCategory { get; set; }


		public Guid IconRef { get; set; }

		#endregion

		public string AdapterModuleType { get; set; }
	}
}
