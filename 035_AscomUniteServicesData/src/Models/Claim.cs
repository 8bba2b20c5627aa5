/*
 * Stores a claim in the Platform schema, outside auditing, linked to any number of roles; the
 * constructor gives each new instance a fresh GUID key.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	[Schema("Platform")]
	public class Claim : IDoNotAuditedEntity
	{
		private readonly ICollection<Role> roles = new HashSet<Role>();


		public Claim()
		{
			Id = System.Guid.NewGuid();
		}


		[Key]
		public System.Guid Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		[Required]
		public string ClaimType { get; set; }


		public string Value { get; set; }


		public string ValueType { get; set; }


		public string DisplayName { get; set; }


		public virtual ICollection<Role> Roles => roles;


		public override string ToString()
		{
			// Shows Value, not DisplayName, so a claim without a value prints as null.
			return Value;
		}
	}
}
