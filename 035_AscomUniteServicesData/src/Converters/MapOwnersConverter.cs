/*
 * Turns a MapOwner entity into its data contract, copying id, name and map version.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class MapOwnersConverter
    {
        /// <summary>
        /// Convert a <see cref="MapOwner"/> to <see cref="MapOwnerDataContract"/>
        /// </summary>
        /// <param name="item"><see cref="MapOwner"/></param>
        /// <returns><see cref="MapOwnerDataContract"/></returns>
        public static MapOwnerDataContract Convert(this MapOwner item)
        {
            var result = new MapOwnerDataContract();
            // A null owner still yields a new contract with default field values instead of
            // throwing, so this method never returns null.
            if (item != null)
            {
                result.Id = item.Id;
                result.Name = item.Name;
                result.MapVersion = item.MapVersion;
            }
            return result;
        }
    }
}
