using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	/// The table holds information about Module Synchronizations that has completed and is used for directory sharing information.
	/// </summary>
	[Schema("Platform")]
	public class ModuleSyncRun : IDoNotAuditedEntity
	{
		/// <summary>
		/// Identity key filled in by the database on insert.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp
		{ get; set; }


		/// <summary>
		/// Required, but a non-nullable DateTime already always has a value, so an unset one is
		/// stored as DateTime.MinValue, which a SQL datetime column cannot hold.
		/// </summary>
		[Required]
		public DateTime DateTime { get; set; }
		
	}
}
