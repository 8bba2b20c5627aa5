using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds the information about Locations that has been created in Management Web Console.
	///     Locations are also called Notice Sites and Locus.
	///     The table uses a hierarchical structure so that Locations can have child Locations.
	///     Each Location also has an Organization related to them, which is used for dispatching notices to the correct workstation users.
	///     Each Location also holds the information about type of location (1-D or 2-D).
	///     Every country default Location (parent Location) is called "unknown".
	///     A Location must have a an organization relation set up in order to be able to load notices in the StaffAllocation.
	///     Therefore, on site installations, a static organizational hierarchy must be created when a customer makes a location export in the field.
	/// </summary>
	[Schema("Platform")]
	public class Location : IAuditedEntity, IDataLinkExtension
	{
		/// <summary>
		/// Children use a HashSet while Organizations uses a Collection; only the HashSet drops
		/// duplicate references.
		/// </summary>
		private readonly ICollection<Location> children = new HashSet<Location>();
		private readonly ICollection<Organization> organizations = new Collection<Organization>();


		public Location()
		{
		}


		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		/// Explicit foreign key for Parent; null marks a root location.
		/// </summary>
		public int? ParentId { get; set; }


		/// <summary>
		/// Self-reference that forms the tree; nothing here stops a location from becoming its own
		/// ancestor.
		/// </summary>
		public virtual Location Parent { get; set; }


		public string Name { get; set; }


		public string Comment { get; set; }


		public string ExternalIdentifier { get; set; }


		public string ShortDescription { get; set; }


		/// <summary>
		///     <para>
		///         A field in the Management Web Console that is set by the operator when he/she creates
		///         a location. Locations use primary organizations ID when performing dispatching of notices (StaffAllocation).
		///     </para>
		///     <para>
		///         The update of the field is unconditional, even if the class is hierarchical.
		///         What that means is that whenever the Primary Organization is updated (either with a new value or NULL),
		///         the system will always propagate the field down the hierarchy.
		///     </para>
		///     Default Value is 1.
		/// </summary>
		public int? PrimaryOrganization { get; set; }


		/// <summary>
		///     Part of a development functionality called Virtual Locations.
		///     Notice Sites report what organizations they belong to from the outside world. The information is forwarded
		///     to notices that arrives in a Service via its Integration. This information is stored on the location for future use.
		///     The field can exist in either a R2 or Revenue situation.
		///     Default Value is 1.
		/// </summary>
		public int? CurrentOrganization { get; set; }


		/// <summary>
		///     <para>
		///         A mandatory field in the Management Web Console that is set by the operator when
		///         he/she creates a location. The field tells the Unite system what kind of location it is handling.
		///         Examples of location kind are:
		///     </para>
		///     NotDefined, GPS, StarsBox, MultiInputBox, InputBox, PublicAddress, etc.
		/// </summary>
		[Required]
		public int Kind { get; set; }


		/// <summary>
		/// Optional; a location may exist without a site.
		/// </summary>
		public virtual Site Site { get; set; }


		/// <summary>
		///     A list used to display the name of all organizations in the location picker in the Management Web Console.
		/// </summary>
		public virtual ICollection<Organization> Organizations => organizations;


		/// <summary>
		///     A list of child relations for the Location.
		/// </summary>
		public virtual ICollection<Location> Children => children;
	}
}
