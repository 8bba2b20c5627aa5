/*
 * Maps a RelatedDevice entity to its data contract, converting the source location and module
 * links when present. Populate copies the source id and description back onto an entity.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Related device converter class.
    /// </summary>
    internal static class RelatedDeviceConverter
    {
        public static RelatedDeviceDataContract Convert(this RelatedDevice item)
        {
            // Null SourceLocation or Module links give null contract members. SourceLocation uses
            // the full Convert, so its events are included.
            return new RelatedDeviceDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                SourceLocation = item.SourceLocation?.Convert(),
                Module = item.Module?.Convert(),
                Description = item.Description
            };
        }

        /// <summary>
        /// Populate the RelatedDevice with the RelatedDeviceDataContract data
        /// </summary>
        public static void Populate(this RelatedDevice target, RelatedDeviceDataContract source)
        {
            // Only SourceId and Description are written; the location and module links on the
            // target stay as they were.
            target.SourceId = source.SourceId;
            target.Description = source.Description;
        }
    }
}
