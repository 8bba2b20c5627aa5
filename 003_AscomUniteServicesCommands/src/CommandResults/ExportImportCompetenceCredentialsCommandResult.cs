/*
 * Command result with a serialized FileBytes byte array, which passes false to the base
 * constructor like the badge variant.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.CommandResults
{
	[DataContract]
	public class ExportImportCompetenceCredentialsCommandResult : CommandResult
	{
		public ExportImportCompetenceCredentialsCommandResult() : base(false) { }

		[DataMember]
		public byte[] FileBytes { get; set; }
	}
}
