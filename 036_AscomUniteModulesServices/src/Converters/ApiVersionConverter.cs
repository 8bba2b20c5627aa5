/*
 * Maps API version data contracts between the module and service namespaces in both directions,
 * but only the module-to-service direction carries limitation and operation data.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// The api version converter.
    /// </summary>
    public static class ApiVersionConverter
    {
        public static Unite.Services.DataContracts.ApiVersionDataContract Convert(this DataContracts.ApiVersionDataContract source)
        {
            // Each nested member goes to its converter only when present and otherwise stays null;
            // a null source throws on the first member read.
            return new Unite.Services.DataContracts.ApiVersionDataContract
            {
                Version = source.Version,
                SyncVersion = source.SyncVersion,
                Limitation = source.Limitation != null ? LimitationConverter.Convert(source.Limitation) : null,
                Operation = source.Operation != null ? OperationConverter.Convert(source.Operation) : null,
                RequestOperation = source.RequestOperation != null ? OperationConverter.Convert(source.RequestOperation) : null
            };
        }

        /// <summary>
        /// Only the two version values are copied, so a round trip drops limitation and both
        /// operations.
        /// </summary>
        public static DataContracts.ApiVersionDataContract Convert(this Unite.Services.DataContracts.ApiVersionDataContract source)
        {
            return new DataContracts.ApiVersionDataContract()
            {
                Version = source.Version,
                SyncVersion = source.SyncVersion
            };
        }
    }
}
