/*
 * Maps a SourceRole entity to its data contract, including its Level, and copies the source id,
 * description and level back onto an entity.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SourceRoleConverter
    {
        /// <summary>
        /// Simple method converting SourceRole to SourceRoleDataContract
        /// </summary>
        public static SourceRoleDataContract Convert(this SourceRole item)
        {
            // A missing Module gives a null contract member.
            return new SourceRoleDataContract
            {
                Id = item.Id,
                SourceId = item.SourceId,
                Module = item.Module?.Convert(),
                Description = item.Description,
                Level = item.Level
            };
        }

        /// <summary>
        /// Populate the SourceRole with the SourceRoleDataContract data
        /// </summary>
        public static void Populate(this SourceRole target, SourceRoleDataContract source)
        {
            target.SourceId = source.SourceId;
            target.Description = source.Description;
            // Id and Module on the target are left as they were.
            target.Level = source.Level;
        }
    }
}
