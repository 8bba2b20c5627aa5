using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all device addresses stored in the database.
	///     The device addresses is the path that messages are sent to in order to reach a device.
	///     Examples of device addresses is telephone numbers, pager adresses or fax numbers.
	///     Device addresses are also used for incoming calls to Unite, which can be used to login
	///     users to the system directly from their telephone.
	/// </summary>
	[Schema("Platform")]
	public class DeviceAddress : IAuditedEntity, IDataLinkExtension
	{
		public DeviceAddress()
		{
		}


		/// <summary>
		/// Assigned by the database on insert; it stays 0 on a new instance until SaveChanges runs.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		/// <summary>
		/// Concurrency token; two edits to the same address from stale copies cannot both succeed.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     <para>
		///         The direction of a call to Unite.
		///         1 = outgoing from Unite.
		///         0 = incoming to Unite.
		///     </para>
		///     When sending Notices the direction of the call will be implicitly set by the Send Service.
		/// </summary>
		public int Kind { get; set; }

		/// <summary>
		///     <para>
		///         The number that is called when an incoming login / status change is to be performed by a Device Address.
		///     </para>
		///     This is the number that the user must call in order to login to Unite when using telephony.
		///     The number format can be validated by setting a regex for this property on the Device Type that the Device Address belongs to.
		/// </summary>
		[MaxLength(100)]
		public string InputNumber { get; set; }


		/// <summary>
		/// Every number column is capped at 100 characters, and Entity Framework validation rejects
		/// longer values before they reach the database.
		/// </summary>
		[MaxLength(100)]
		public string CallId { get; set; }


		[MaxLength(100)]
		public string CellularNumber { get; set; }


		[MaxLength(100)]
		public string PublicNumber { get; set; }


		[MaxLength(100)]
		public string LocalNumber { get; set; }


		[MaxLength(100)]
		public string NumberAddress { get; set; }


		/// <summary>
		/// Nothing in this class keeps only one main address per user; that rule, if any, must be
		/// kept by callers.
		/// </summary>
		public bool IsUserMainDeviceAddress { get; set; }


		/// <summary>
		///     If the Device Address is mobile, it should be assigned to one or more users.
		///     This relation is specific for a user (as opposed to the shared list of Device Addresses
		///     which can be used by all users operating the workstation) in cases where the same Device Address
		///     should be available only on certain Workstations and only for certain Users.
		///     It may also be the case that a Device Address is dedicated to a person assigned with pagers or
		///     phones. This relation marks him/her as a person that specifically uses this Device Address, even
		///     for that Device Address to show up in different operator workstations.
		/// </summary>
		public virtual User User { get; set; }


		/// <summary>
		///     <para>
		///         The reference to the Site where the Device Address is stored.
		///     </para>
		///     <para>
		///         Sites and Organizations, the latter which the Device Address may be part of, are separated to support devices that belong to
		///         Sites, rather than Organizations (Which is optional).
		///     </para>
		///     <para>
		///         Example:
		///     </para>
		///     <para>
		///         An organization unit has a limitation of maximum of 10 Device Addresses in an installation.
		///         Given this, hospitals will not be able to add more than 10 Device Addresses to the database,
		///         which will not suffice in a large environment that is likely have many Device Addresses associated
		///         with several organizations. By being able to store the Device Addresses on Sites,
		///         the maximum of 10 Device Addresses does not affect large installations and Uses can be
		///         installed even in the largest of environments.
		///     </para>
		/// </summary>
		public virtual Site Site { get; set; }


		/// <summary>
		///     The reference to the Device Type that the Device Address belongs to.
		///     By being associated to a Device Type, certain traits for the Device Address can be shared
		///     with others sharing the same Device Type.
		/// </summary>
		public virtual DeviceTypeWithCategory DeviceTypeWithCategory { get; set; }


		/// <summary>
		/// Independent of Site; an address may hang off an Organization, a Site, both or neither,
		/// since none of these references is required.
		/// </summary>
		public virtual Organization Organization { get; set; }


		public virtual NumberPlan NumberPlan { get; set; }


		/// <summary>
		/// Initialised once and exposed read-only so the collection reference is never null and
		/// Entity Framework fills the same instance.
		/// </summary>
		private readonly ICollection<Module> modules = new HashSet<Module>();


		public virtual ICollection<Module> Modules => modules;


		[MaxLength(100)]
		public string CSIQueueName { get; set; }


		/// <summary>
		/// Plain int whose values are interpreted elsewhere.
		/// </summary>
		public int AvailabilityInfo { get; set; }


		/// <summary>
		///     The recent info received from the Observer messages for the last login
		///     Only relevant for mobile devices
		/// </summary>
		public virtual DeviceInformation DeviceInformation { get; set; }


		/// <summary>
		///     The recent SIM Information received from the Observer messages for the last login
		/// </summary>
		public virtual SimCardInformation SimCardInformation { get; set; }


		/// <summary>
		///     Gets or sets the current user login status
		/// </summary>
		public virtual User CurrentUser { get; set; }


		/// <summary>
		///     The recent Login Message received where users were logged in on the device address
		/// </summary>
		public virtual DeviceAddressLoginInfo CurrentLoginInfo { get; set; }
	}
}
