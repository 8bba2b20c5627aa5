/*
 * Translates a source location type into the location kind used elsewhere.
 */
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SourceLocationTypeConverter
    {
        /// <summary>
        /// Convert Source Location Type
        /// </summary>
        /// <param name="item">The item.</param>
        public static LocationKindDataContract Convert(this SourceLocationTypeDataContract item)
        {
            switch (item)
            {
                // IcarewsHubNetwork is the only listed type whose kind has a different name; it
                // maps to Network.
                case SourceLocationTypeDataContract.IcarewsHubNetwork:
                    return LocationKindDataContract.Network;
                case SourceLocationTypeDataContract.Room:
                    return LocationKindDataContract.Room;
                case SourceLocationTypeDataContract.Bed:
                    return LocationKindDataContract.Bed;
                case SourceLocationTypeDataContract.BillingArea:
                    return LocationKindDataContract.BillingArea;
                case SourceLocationTypeDataContract.Floor:
                    return LocationKindDataContract.Floor;
                case SourceLocationTypeDataContract.LoadingZone:
                    return LocationKindDataContract.LoadingZone;
                case SourceLocationTypeDataContract.Unit:
                    return LocationKindDataContract.Unit;
                // Any other value, including unnamed numbers cast into the enum, falls back to
                // Bed, so this method never throws. Any enum member without its own case also ends
                // up as Bed.
                default:
                    return LocationKindDataContract.Bed;
            }
        }
    }
}
