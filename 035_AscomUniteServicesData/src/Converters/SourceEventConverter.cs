/*
 * Maps a SourceEvent entity to its data contract and copies the editable fields back.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SourceEventConverter
    {
        /// <summary>
        /// Simple method converting SourceEvent to SourceEventDataContract
        /// </summary>
        public static SourceEventDataContract Convert(this SourceEvent item)
        {
            // Module is optional and becomes null in the contract when absent. Id and Module are
            // output only, since Populate does not read them.
            return new SourceEventDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Description = item.Description,
                EventString = item.EventString
            };
        }

        /// <summary>
        /// Populate the SourceEvent with the SourceEventDataContract data
        /// </summary>
        public static void Populate(this SourceEvent target, SourceEventDataContract source)
        {
            // Writes SourceId, Description and EventString; the target's Id and Module stay
            // unchanged.
            target.SourceId = source.SourceId;
            target.Description = source.Description;
            target.EventString = source.EventString;
        }
    }
}
