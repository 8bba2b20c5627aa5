/*
 * Converts a site entity to its contract with id, timestamp, name and comment, and copies name and
 * comment back onto an entity.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SiteConverter
    {
        public static SiteDataContract Convert(this Site item)
        {
            return new SiteDataContract
                   {
                       Id = item.Id,
                       Timestamp = item.Timestamp,
                       Name = item.Name,
                       Comment = item.Comment,
                   };
        }

        /// <summary>
        /// Id and Timestamp are not overwritten, and a null argument fails at the first member
        /// access.
        /// </summary>
        public static void Populate(this Site target,
                                    SiteDataContract source)
        {
            target.Name = source.Name;
            target.Comment = source.Comment;
        }
    }
}
