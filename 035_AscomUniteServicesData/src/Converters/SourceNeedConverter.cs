/*
 * Maps a SourceNeed entity to its data contract, with its optional module, and copies the source
 * id and description back.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SourceNeedConverter
    {
        /// <summary>
        /// Simple method converting SourceNeed to SourceNeedDataContract
        /// </summary>
        public static SourceNeedDataContract Convert(this SourceNeed item)
        {
            // A missing Module becomes null in the contract.
            return new SourceNeedDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Description = item.Description
            };
        }

        /// <summary>
        /// Populate the SourceNeed with the SourceNeedDataContract data
        /// </summary>
        public static void Populate(this SourceNeed target, SourceNeedDataContract source)
        {
            // Id and Module on the target are not changed by Populate.
            target.SourceId = source.SourceId;
            target.Description = source.Description;
        }
    }
}
