using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds the information about the server endpoints (6012) that are allowed to connect to the WebApi service
	/// </summary>
	[Schema("Platform")]
	public class ServerEndpoint : IDoNotAuditedEntity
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
		/// Required makes the column non-nullable and rejects a null host before saving.
		/// </summary>
		[Required]
		public string Host { get; set; }


		/// <summary>
		/// Required has no effect on an int; an unset port is saved as 0, and the range is not
		/// checked here.
		/// </summary>
		[Required]
		public int Port { get; set; }
	}
}
