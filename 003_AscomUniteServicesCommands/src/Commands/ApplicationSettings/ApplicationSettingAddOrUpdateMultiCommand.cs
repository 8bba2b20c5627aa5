/*
 * Bundles full add-or-update, lite add-or-update and delete setting commands into one request.
 * Validate requires at least one non-empty collection and then validates every inner command, so
 * each one fills its own Errors. It records one summary entry for each collection that had
 * failures.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
    [DataContract]
    public class ApplicationSettingAddOrUpdateMultiCommand : Command
    {
        [DataMember]
        public ICollection<ApplicationSettingAddOrUpdateCommand> AddOrUpdateCommands { get; set; }
        [DataMember]
        public ICollection<ApplicationSettingAddOrUpdateLiteCommand> AddOrUpdateLiteCommands { get; set; }
        [DataMember]
        public ICollection<ApplicationSettingDeleteCommand> DeleteCommands { get; set; }

        public override bool Validate()
        {
            if (Errors == null) Errors = new Dictionary<string, string>();
            Errors.Clear();

            // Null and empty collections are treated alike; this error fires only when all three
            // are null or empty.
            if ((AddOrUpdateCommands == null || !AddOrUpdateCommands.Any()) &&
                (AddOrUpdateLiteCommands == null || !AddOrUpdateLiteCommands.Any()) &&
                (DeleteCommands == null || !DeleteCommands.Any()))
                Errors.Add(nameof(AddOrUpdateCommands) + ", " + nameof(AddOrUpdateLiteCommands) + " and " + nameof(DeleteCommands), "At least one command collection must be specified");

            // Failures are counted per collection, and the counter is reset before the next one.
            // Three lite commands with two failing yield one entry under AddOrUpdateLiteCommands
            // reading "2 command(s) failed validation".
            var errorCount = 0;
            if (AddOrUpdateCommands != null)
            {
                // There is no early exit: every command is validated, so each one carries its own
                // error details.
                foreach (var cmd in AddOrUpdateCommands)
                    if (!cmd.Validate())
                        errorCount++;
                if (errorCount > 0)
                    Errors.Add(nameof(AddOrUpdateCommands), $"{errorCount} command(s) failed validation. Check the {nameof(Errors)} collection of each command for details");
            }

            errorCount = 0;
            if (AddOrUpdateLiteCommands != null)
            {
                foreach (var cmd in AddOrUpdateLiteCommands)
                    if (!cmd.Validate())
                        errorCount++;
                if (errorCount > 0)
                    Errors.Add(nameof(AddOrUpdateLiteCommands), $"{errorCount} command(s) failed validation. Check the {nameof(Errors)} collection of each command for details");
            }

            errorCount = 0;
            if (DeleteCommands != null)
            {
                foreach (var cmd in DeleteCommands)
                    if (!cmd.Validate())
                        errorCount++;
                if (errorCount > 0)
                    Errors.Add(nameof(DeleteCommands), $"{errorCount} command(s) failed validation. Check the {nameof(Errors)} collection of each command for details");
            }

            return !Errors.Any();
        }
    }
}
