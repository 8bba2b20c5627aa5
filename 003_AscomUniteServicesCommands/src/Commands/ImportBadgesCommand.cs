/*
 * Adds the uploaded file content to the file-type check inherited from ExportImportBadgesCommand.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    public class ImportBadgesCommand : ExportImportBadgesCommand
    {
        [DataMember]
        public byte[] FileBytes { get; set; }
    }
}
