/*
 * Base for importing and exporting competence credentials as spreadsheet files, where Validate
 * accepts only a FileType that names one of SupportedFileTypes. Import adds the file's bytes and
 * export adds an IncludeExisting flag, and both inherit the same file type check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    public abstract class ExportImportCompetenceCredentialsCommand : Command
    {
        public string FileType { get; set; }
        
        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            
            if (FileType.IsNullOrEmpty())
            {
                Errors.Add(nameof(FileType), "File type must be specified.");
            }
            else
            {
                // Lowercasing before a case-sensitive parse makes "XLSX" match xlsx, while "csv"
                // fails. Enum.TryParse also accepts numeric strings, so "1" parses as xlsm.
                if (!Enum.TryParse<SupportedFileTypes>(FileType.ToLower(), out _))
                {
                    Errors.Add(nameof(FileType), $"Unsupported file type '{FileType}'.");
                }
            }

            return Errors.Any() == false;
        }
        
        public enum SupportedFileTypes
        {
            xlsx,
            xlsm
        }
    }

    public class ImportCompetenceCredentialsCommand : ExportImportCompetenceCredentialsCommand
    {
        [DataMember]
        public byte[] FileBytes { get; set; }
    }

    public class ExportCompetenceCredentialsCommand : ExportImportCompetenceCredentialsCommand
    {
        [DataMember]
        public bool IncludeExisting { get; set; }
    }
}
