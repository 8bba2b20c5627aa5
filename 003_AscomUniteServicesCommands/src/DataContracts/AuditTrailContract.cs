/*
 * Holds one audit record: when it happened, the audited entity and id, its data, the operation,
 * the user name and an optional related entity.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
	[DataContract]
	public class AuditTrailContract
	{
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public DateTime OccuredAt { get; set; }
		[DataMember]
		public string AuditEntity { get; set; }
		[DataMember]
		public string AuditId { get; set; }
		[DataMember]
		public string AuditData { get; set; }
		/// <summary>
		/// The operation is a single character.
		/// </summary>
		[DataMember]
		public char Operation { get; set; }
		[DataMember]
		public string Username { get; set; }
		[DataMember]
		public string RelatedEntity { get; set; }
		[DataMember]
		public string RelatedId { get; set; }
	}
}
