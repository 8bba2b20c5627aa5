/*
 * Validation helpers that add an error entry to the caller's dictionary when an id or an external
 * identifier is invalid.
 */
using System.Collections.Generic;

namespace Ascom.Unite.Services.Commands
{
    internal static class CommandValidationHelper
    {
        internal static void IfIdIsNotValidThenAddError(int id, IDictionary<string, string> errors)
        {
            if (id <= 0)
            {
                // Add throws if the key already exists, so a second failing check on the same map
                // raises instead of overwriting.
                errors.Add("id", "Invalid ID");
            }
        }

        internal static void IfExternalIdentifierIsNotValidThenAddError(string externalIdentifier, Dictionary<string, string> errors)
        {
            if (string.IsNullOrWhiteSpace(externalIdentifier))
            {
                errors.Add("externalIdentifier", "Cannot be null, empty or whitespaces");
            }
        }
    }
}
