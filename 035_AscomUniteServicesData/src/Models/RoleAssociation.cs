using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds the information about Role Association. Role Association is a connection
	///     several tables containing accessing and filtering rights that can be used for Work Shift Assignments, User Assignments,
	///     Device Addresses and Fixed Users in the database.
	///     The purpose of this table is to enable connections so that sets of Roles, Access Rights Groups, and Organization Scopes can be used all at the same time.
	///     Example:
	///     User "Bob" has two Work Shift Assignments, one with the Role set as Technician and the other on with the Role set as Operator.
	///     Instead of writing Technician and Operator in the Role filed all the time the administrator wants to connect this to User "Bob", he will use the Role
	///     Association Set setup the user for both Work Shift Assignments.
	///     This table will especially be useful when complex connection of Roles in different tables needs to be replicated and copied to several users.
	/// </summary>
	[Schema("Platform")]
	public class RoleAssociation : IDoNotAuditedEntity
	{
		/// <summary>
		/// The three sets hold this association's roles, access right groups and organization
		/// scopes; each starts empty.
		/// </summary>
		private readonly ICollection<Role> roles = new HashSet<Role>();


		private readonly ICollection<AccessRightGroup> accessRightGroups = new HashSet<AccessRightGroup>();


		private readonly ICollection<OrganizationScope> organizationScopes = new HashSet<OrganizationScope>();


		/// <summary>
		///     Empty constructor.
		///     Every time the constructor is run, the model will create a new and unique GUID for the Id of the model.
		/// </summary>
		public RoleAssociation()
		{
			// Key is created client side; Entity Framework overwrites it when loading.
			Id = Guid.NewGuid();
		}


		/// <summary>
		///     The GUID that identifies the Role Association Set.
		///     Example: {818EF35E-B274-491E-A535-5C999911655A}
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
		///     The name of the Role Association.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		///     A list of the the Roles that belongs to the Role Association Set.
		/// </summary>
		public virtual ICollection<Role> Roles => roles;


		/// <summary>
		///     A list of the the Access Right Groups that belongs to the Role Association Set.
		/// </summary>
		public virtual ICollection<AccessRightGroup> AccessRightGroups => accessRightGroups;


		/// <summary>
		///     A list of the the Organization Scopes that belongs to the Role Association Set.
		/// </summary>
		public virtual ICollection<OrganizationScope> OrganizationScopes => organizationScopes;


		/// <summary>
		/// Returns Name, which may be null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
