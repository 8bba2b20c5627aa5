using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds the information about the Sites created in the database.
	///     A Site consists of the Unite installations set out by a customer. Also called a server domain.
	///     If the Site is changed, the Unite Services start using a new set of configurations set up in the Management Web Console.
	///     The Server Domain model has a unique ID that is also means that no Unite Services will be authorized to receive information from a different Server Domain.
	/// </summary>
	[Schema("Platform")]
	public class Site : IAuditedEntity
	{
		/// <summary>
		/// Identity key filled in by the database on insert.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id
		{
			get;
			set;
		}


		/// <summary>
		/// Concurrency token; a stale copy of the site cannot overwrite a newer one.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp
		{ get; set; }


		/// <summary>
		///     The name of the Site.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		///     A comment field where free text is up to to the administrator to fill out.
		/// </summary>
		public string Comment { get; set; }
	}
}
