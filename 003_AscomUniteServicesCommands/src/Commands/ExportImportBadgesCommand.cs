/*
 * Shared base for badge import and export. It holds the file type and site, and its Validate
 * accepts only a file type that names a SupportedFileTypes member; SiteId is not checked.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    public abstract class ExportImportBadgesCommand : Command
    {
        public enum SupportedFileTypes
        {
            xlsx
        }

        public string FileType { get; set; }

        /// <summary>
        /// The site for which the imported/exported users belong to.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if (FileType.IsNullOrEmpty())
            {
                Errors.Add(nameof(FileType), "File type must be specified.");
            }
            else
            {
                // The value is lower-cased before parsing because the only member is the
                // lower-case xlsx, so "XLSX" and "Xlsx" both pass, while "csv" fails with the
                // unsupported-type message.
                if (!System.Enum.TryParse(FileType.ToLower(), out SupportedFileTypes _))
                {
                    Errors.Add(nameof(FileType), $"Unsupported file type '{FileType}'.");
                }
            }
            return !Errors.Any();
        }
    }
}
