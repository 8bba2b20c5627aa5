/*
 * Maps RelationalMap entities, which pair an AscomId with a RemoteId of a given Kind, to and from
 * data contracts.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class RelationalMapsConverter
    {
        /// <summary>
        /// Simple method converting RelationalMap to RelationalMapDataContract
        /// </summary>
        public static RelationalMapDataContract Convert(this RelationalMap item)
        {
            // Owner is converted in full, while Organization is reduced to id and name only.
            // Either becomes null when the entity has no such link.
            return new RelationalMapDataContract
            {
                Id = item.Id,
                AscomId = item.AscomId,
                RemoteId = item.RemoteId,
                Kind = item.Kind,
                Owner = item.Owner != null ? item.Owner.Convert() : null,
                Organization = item.Organization != null ? item.Organization.ConvertIdNameOnly() : null
            };
        }

        /// <summary>
        /// Populate the RelationalMap with the RelationalMapDataContract data
        /// </summary>
        public static void Populate(this RelationalMap target, RelationalMapDataContract source)
        {
            // Populate copies only the id pair and Kind; Owner and Organization on the target are
            // not touched, so relinking them needs separate handling.
            target.AscomId = source.AscomId;
            target.RemoteId = source.RemoteId;
            target.Kind = source.Kind;
        }
    }
}
