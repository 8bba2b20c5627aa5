/*
 * Maps a SourceHost entity to its data contract and back, copying source id, host and the unique
 * source id.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SourceHostConverter
    {
        /// <summary>
        /// Simple method converting SourceHost to SourceHostDataContract
        /// </summary>
        public static SourceHostDataContract Convert(this SourceHost item)
        {
            // The entity keeps the unique source id in UniqueSourceIdString, which the contract
            // exposes as UniqueSourceId. A null Module gives a null contract member.
            return new SourceHostDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Host = item.Host,
                UniqueSourceId = item.UniqueSourceIdString
            };
        }

        /// <summary>
        /// Populate the SourceHost with the SourceHostDataContract data
        /// </summary>
        public static void Populate(this SourceHost target, SourceHostDataContract source)
        {
            target.SourceId = source.SourceId;
            // Populate writes the same three value fields back; Id and Module on the target are
            // not changed.
            target.UniqueSourceIdString = source.UniqueSourceId;
            target.Host = source.Host;
        }
    }
}
