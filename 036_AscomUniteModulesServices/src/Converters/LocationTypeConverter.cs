using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// The converter from service location kind to module location type.
    /// </summary>
    internal static class LocationTypeConverter
    {
        /// <summary>
        /// Converts the specified location type.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Integer value of the location type</returns>
        public static int Convert(this LocationKindDataContract item)
        {
            // Maps each location kind to the integer code the subsystem expects. For example, Room
            // gives 6. Any kind not listed here maps to 2.
            switch (item)
            {
                case LocationKindDataContract.Facility:
                    return 7;

                case LocationKindDataContract.Unit:
                    return 3;

                case LocationKindDataContract.Floor:
                    return 5;

                case LocationKindDataContract.Section:
                    return 1;

                case LocationKindDataContract.Building:
                    return 4;

                case LocationKindDataContract.Room:
                    return 6;

                case LocationKindDataContract.Bed:
                    return 8;

                default:
                    return 2;
            }
        }
    }
}
