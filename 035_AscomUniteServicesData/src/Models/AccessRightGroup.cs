using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all Access Rights Groups set up in the database.
	///     Access Right Groups are sets of Roles that can be used as a reference for Fixed User and Device Address relations created in Misc. tab.
	///     Member in a specific Role can be replaced with a Fixed User that has the same rights as user in the group.
	///     Example:
	///     Ambulance is a group containing Roles like Ambulance Dispatcher, Operator and Ambulance Service user.
	///     By using a Fixed User a system administrator can automatically set up 20 Ambulance Service users to get they notified when an ambulance event is entered.
	///     Access Right Groups, Fixed Users and Device Addresses are used as a way for integrations to fully control who receives a notice at site handling + set up a fallback to a specific telephone.
	///     They also play a roll within the Fixed Assignment System (FAS).
	/// </summary>
	[Schema("Platform")]
	public class AccessRightGroup : IAuditedGuidEntity
	{
		/// <summary>
		/// Both sides of the many-to-many links start as empty sets so they are never null.
		/// </summary>
		private readonly ICollection<RoleAssociation> roleAssociations = new HashSet<RoleAssociation>();
		private readonly ICollection<User> users = new HashSet<User>();


		/// <summary>
		///     Empty constructor.
		///     Every time the constructor is run, the model will create a new and unique GUID for the Id of the model.
		/// </summary>
		public AccessRightGroup()
		{
			// Key is created client side; Entity Framework overwrites it with the stored value
			// when loading.
			Id = Guid.NewGuid();
		}


		/// <summary>
		///     <para>
		///         The GUID that identifies the Access Right Group.
		///     </para>
		///     Example: {A4D23803-4048-4994-944E-08066AD2E2DA}
		/// </summary>
		[Key]
		public Guid Id { get; set; }


		/// <summary>
		/// Concurrency token checked on update.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The name of the Access Right Group.
		/// </summary>
		public string Name { get; set; }


		public virtual ICollection<RoleAssociation> RoleAssociations => roleAssociations;


		public virtual ICollection<User> Users => users;


		/// <summary>
		/// Returns Name, which may be null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
