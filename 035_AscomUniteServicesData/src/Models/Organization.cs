using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all Organizations set up and saved in the database.
	///     Organizations are markings connected to Locations that determines how a notice will be dispatched to users in different offices (security stations) connected to an Unite Installation.
	///     The structure for the Organizational Unit is hierarchical and can be used to set up customer specific installations in under Organizations tab in the the Management Web Console.
	/// </summary>
	[Schema("Platform")]
	public class Organization : IAuditedEntity, IDataLinkExtension
	{
		/// <summary>
		/// Collections start empty; Locations is a plain Collection, so duplicates are not removed
		/// in memory.
		/// </summary>
		private readonly ICollection<Organization> children = new HashSet<Organization>();


		private readonly ICollection<User> users = new HashSet<User>();


		private readonly ICollection<Location> locations = new Collection<Location>();


		private readonly ICollection<DeviceAddress> deviceAddresses = new HashSet<DeviceAddress>();


		public Organization()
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
		/// Explicit foreign key for Parent; null marks a root organization.
		/// </summary>
		public int? ParentId { get; set; }


		public virtual Organization Parent { get; set; }


		public string Name { get; set; }


		public string Comment { get; set; }


		/// <summary>
		/// Required has no effect on a non-nullable int; an unset kind is saved as 0.
		/// </summary>
		[Required]
		public int Kind { get; set; }


		public virtual Site Site { get; set; }


		/// <summary>
		/// Explicit foreign key for CustomKind; null means no custom kind.
		/// </summary>
		public virtual int? CustomKindId { get; set; }


		public virtual OrganizationCustomKind CustomKind { get; set; }


		public string ExternalIdentifier { get; set; }


		public virtual ICollection<Location> Locations => locations;


		public virtual ICollection<Organization> Children => children;


		public virtual ICollection<User> Users => users;


		public virtual ICollection<DeviceAddress> DeviceAddresses => deviceAddresses;

		public string ShortCode { get; set; }
	}
}
