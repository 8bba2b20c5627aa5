using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds the information about Organization Scope.
	///     Similar to Access Right Groups Organization Scopes is the connection between Roles and Organization units in the database tables.
	///     Organizational Scope defines what notices that user will handle in a workstation.
	///     First they have access right to the Role, then they have access right to the Organization (As per Link Rights).
	///     Example:
	///     If the Room Organization has the Ambulance Organization within its Organization Scope, Users with the Role Ambulance can be used to handle ambulance notices.
	/// </summary>
	[Schema("Platform")]
	public class OrganizationScope : IDoNotAuditedEntity
	{
		/// <summary>
		/// Many-to-many sides start as empty sets.
		/// </summary>
		private readonly ICollection<RoleAssociation> roleAssociations = new HashSet<RoleAssociation>();


		private readonly ICollection<Organization> organizations = new HashSet<Organization>();


		/// <summary>
		///     Empty constructor.
		///     Every time the constructor is run, the model will create a new and unique GUID for the Id of the model.
		/// </summary>
		public OrganizationScope()
		{
			// Key is created client side; Entity Framework overwrites it when loading.
			Id = Guid.NewGuid();
		}


		/// <summary>
		///     <para>
		///         The GUID that identifies the Organization Scope.
		///     </para>
		///     Example: {18AAACBD-A2BE-417C-B509-17D190A3C695}
		/// </summary>
		[Key]
		public Guid Id { get; set; }


		/// <summary>
		/// Concurrency token; this entity is not audited, so this is its only change guard.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The name of the Organization Scope.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		///     <para>
		///         A field that is used to display a value in the Connection field in the Work Shift Assignment,
		///         in User Assignments, in the Manage Work Shifts window.
		///     </para>
		///     <para>
		///         Self refers to an organization that the user does not belong to, but has access to.
		///     </para>
		///     <para>
		///         Own refers to the same Organization that the user belongs to.
		///     </para>
		///     <para>
		///         Example:
		///     </para>
		///     <para>
		///         If a user has an organization scope of 'Dispatch' only, this user will only be able to view (and receive)
		///         notices coming into the organization 'Dispatch'. And since 'All' is not checked, a group or
		///         function of the same name will not be eligible, which is the case with Plan, Staff or Ambulance
		///         (as they are groups or functions).
		///     </para>
		///     <para>
		///         In addition, the checkbox 'Self' is intended to be used in tree relationships, such as Organizations <br />
		///         and Locations. Adding the new scope called 'Dispatch' with the checkbox 'Self' set, the user will only
		///         be allowed to view/see dispatch, but not listen to the incoming notices. However, using it with the
		///         checkbox ALL checked, the user will be able to see and listen to incoming dispatch, plan, staff, ambulance
		///         etc.
		///     </para>
		/// </summary>
		public bool Self { get; set; }


		/// <summary>
		///     <para>
		///         Field to specify if the Organization Scope is valid for all Organization in an installation.
		///     </para>
		///     Default set value is FALSE.
		/// </summary>
		public bool All { get; set; }


		/// <summary>
		/// Inverse of RoleAssociation.OrganizationScopes.
		/// </summary>
		public virtual ICollection<RoleAssociation> RoleAssociations => roleAssociations;

		/// <summary>
		/// The organizations this scope covers when All is false.
		/// </summary>
		public virtual ICollection<Organization> Organizations => organizations;
	}
}
