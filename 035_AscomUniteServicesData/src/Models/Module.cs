using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds information about the modules and services set up in the database.
	///     A module is the software receiving or sending messages between a platform and 3:rd party equipment/service.
	///     Modules are inner components in services, which are the same as platforms.
	///     The Unite Platform consists of one or multiple services separated by vendor.
	///     Services consists of one of more modules.
	///     There are several different modules and these modules have different modes.
	///     The modes set for the modules determine if the module:
	///     1) Only receives information from the 3:rd party equipment/service
	///     2) Only sends information to the 3:rd party equipment/service
	///     3) Receives and sends information to 3:rd party equipment/service
	///     A module only using one mode (send or receive) is called "unidirectional".
	///     The object is also used for reporting Module and Operating System Faults as well as for synchronizing Module Services
	/// </summary>
	[Schema("Platform")]
	public class Module : IAuditedEntity
	{
		/// <summary>
		/// Parameterless constructor needed by Entity Framework.
		/// </summary>
		public Module()
		{
		}


		/// <summary>
		/// Identity key filled in by the database on insert.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		/// <summary>
		/// Concurrency token checked on update.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The name of the Integration.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		///     The username set on the service.
		///     This is the username used when the Unite platform connects to any external device/service.
		///     Example: Connection to Phone exchange.
		/// </summary>
		public string Username { get; set; }


		/// <summary>
		///     The password set on the service.
		///     This is the password used when the Unite platform connects to any external device/service.
		///     Example: Connection to a phone exchange.
		/// </summary>
		public string Password { get; set; }


		/// <summary>
		///     The Kind of Integration defines the Services position in the Service Architecture.
		///     Example: DataService = 0, Terminal = 1, ComServer = 2, WebRange = 3, Proxy = 4
		/// </summary>
		[System.Obsolete("Replaced by Module.Capability.ModuleInformation.ModuleKind.")]
		public int Type { get; set; }


		/// <summary>
		///     Free text field that can be used to add comment to the Service.
		/// </summary>
		public string Comment { get; set; }


		/// <summary>
		///     The licensing role for the Service.
		///     When a Service is new and never run, its LicensingRole is set to None.
		///     Controller = Any Integration on the same Server as the database server.
		///     None = New Integration that has not yet been configured, running normally or been checked in to the license service that it is at a server.
		///     Slave = All other Service in the installation that is not running on the same Server as the database server.
		///     ComServer = Any ComServer running on any server in the installation.
		/// </summary>
		public int LicensingRole { get; set; }


		/// <summary>
		///     The url to machine where the Proxy Service is activated.
		///     This is used by Communication Handling.
		/// </summary>
		public string Url { get; set; }


		/// <summary>
		///     Future development.
		/// </summary>
		public string Prefix { get; set; }


		/// <summary>
		///     The mode of the Integration determines the direction of the Integration in the service register / or in other words
		///     if the Service can receive information from external devices/service, if it can send information to external/devices services
		///     or both.
		///     Log = 1, Read = 2, Write = 4, Update = 8, ReadWrite = 16, LogReadWrite = 32, LogRead = 64, LogWrite =128
		/// </summary>
		public int Mode { get; set; }


		/// <summary>
		/// Stored as plain text; its format is not checked here.
		/// </summary>
		public string ForwardingAddress { get; set; }


		/// <summary>
		///     The reference to the Site Integration belongs to.
		/// </summary>
		public virtual Site Site { get; set; }


		/// <summary>
		///     The reference to the Capability that the Integration has.
		/// </summary>
		public virtual Capability Capability { get; set; }


		/// <summary>
		/// Optional; null until a state row is linked.
		/// </summary>
		public virtual ModuleState State { get; set; }


		/// <summary>
		///     The reference to the synchronization information for the Integration.
		/// </summary>
		private readonly ICollection<ModuleSynchronization> synchronizations = new HashSet<ModuleSynchronization>();


		/// <summary>
		///     The reference to the synchronization information for the module.
		/// </summary>
		public virtual ICollection<ModuleSynchronization> Synchronizations => synchronizations;


		/// <summary>
		/// Collections are created once and exposed read-only, so they are never null.
		/// </summary>
		private readonly ICollection<Category> categories = new HashSet<Category>();


		public virtual ICollection<Category> Categories => categories;


		private readonly ICollection<ModuleFault> faults = new HashSet<ModuleFault>();


		/// <summary>
		///     The faults reported for the module.
		/// </summary>
		public virtual ICollection<ModuleFault> Faults => faults;
	}
}
