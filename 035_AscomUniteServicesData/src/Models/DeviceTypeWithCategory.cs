using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all Device Types that are used as a reference for Fixed User and Device Address relations created in Misc. tab.
	///     Device Types are sets of traits related to different kinds of Device Address.
	///     Examples of Device Type are:
	///     Email, Email alias, Fax, FaxBox, Phone, Phone CTI etc.
	/// </summary>
	[Schema("Platform")]
	public class DeviceTypeWithCategory : IAuditedEntity
	{
		/// <summary>
		/// Inverse side of DeviceAddress.DeviceTypeWithCategory; created once so it is never null.
		/// </summary>
		private readonly ICollection<DeviceAddress> deviceAddresses = new HashSet<DeviceAddress>();


		public DeviceTypeWithCategory()
		{
		}


		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The name of the Device Type.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Stored independently of ShareKind; nothing here keeps the two consistent.
		/// </summary>
		public bool IsShared { get; set; }


		public int ShareKind { get; set; }


		/// <summary>
		/// Links this categorised entry to the underlying DeviceType, whose traits it shares.
		/// </summary>
		public virtual DeviceType DeviceType { get; set; }


		public virtual Category Category { get; set; }

		public virtual ICollection<DeviceAddress> DeviceAddresses => deviceAddresses;


		/// <summary>
		/// Exposes a field declared below it; field initialisers run before any constructor body,
		/// so the collection is set before use.
		/// </summary>
		public virtual ICollection<User> SharingUsers => sharingUsers;


		private readonly ICollection<User> sharingUsers = new HashSet<User>();
	}
}
