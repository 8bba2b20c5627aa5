using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all Roles set up in the database.
	///     Roles in Unite are used to check who has the rights to handle a specific notice seen in a workstation (StaffAllocation).
	///     Each user can have one or multiple roles.
	///     Example:
	///     User "Bob" can have the roles "Ambulance Dispatcher" and "Ambulance User" etc.
	///     If user "Bob" is the only one in the organization related to a Ambulance Notice, User "Bob" will be assigned the notice and notified on it in his workstation.
	///     There are a ton of pre-configured roles available and ready to be used in the system. New roles can be added in a later version of Unite.
	/// </summary>
	[Schema("Platform")]
	public class Role : IDoNotAuditedEntity
	{
		/// <summary>
		/// Both sides of the role links start as empty sets.
		/// </summary>
		private readonly ICollection<Claim> claims = new HashSet<Claim>();
		private readonly ICollection<RoleAssociation> roleAssociations = new HashSet<RoleAssociation>();


		/// <summary>
		///     Empty constructor.
		///     Every time the constructor is run, the model will create a new and unique GUID for the Id of the model.
		/// </summary>
		public Role()
		{
			// Key is created client side; Entity Framework overwrites it when loading.
			Id = System.Guid.NewGuid();
		}


		/// <summary>
		///     The GUID that identifies the Role.
		///     Example: {DAB83C4E-98C2-472F-9CF3-02816BD9F61E}.
		/// </summary>
		[Key]
		public System.Guid Id { get; set; }


		/// <summary>
		/// Concurrency token checked on update.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The name of the Role.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		///     A flag field that is used to prohibit the deletion of a specific Role resource.
		///     Default value is 0.
		/// </summary>
		public bool Locked { get; set; }


		/// <summary>
		///     The reference to all Claims related to the Roles.
		/// </summary>
		public virtual ICollection<Claim> Claims => claims;


		/// <summary>
		/// Inverse of RoleAssociation.Roles.
		/// </summary>
		public virtual ICollection<RoleAssociation> RoleAssociations => roleAssociations;


		/// <summary>
		/// Returns Name, which may be null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
