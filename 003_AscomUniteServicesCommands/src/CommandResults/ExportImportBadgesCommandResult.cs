/*
 * Command result that carries file contents as a serialized byte array and passes false to the
 * base constructor.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.CommandResults
{
	[DataContract]
	public class ExportImportBadgesCommandResult : CommandResult
	{
		public ExportImportBadgesCommandResult() : base(false) { }

		[DataMember]
		public byte[] FileBytes { get; set; }
	}
}
