using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Export request. IncludeExisting is passed through and has no effect on validation.
    /// </summary>
    public class ExportBadgesCommand : ExportImportBadgesCommand
    {
        /// <summary>
        /// Whether to include already existing Badges.
        /// </summary>
        [DataMember]
        public bool IncludeExisting { get; set; }
    }
}
