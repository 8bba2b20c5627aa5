/*
 * Copies the four create, read, update and delete flags between an Operation and its data
 * contract, one field for one field in both directions.
 */
namespace Ascom.Unite.Services.Data.Converters
{
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.Data.Models;

    internal static class OperationConverter
    {
        public static OperationDataContract Convert(this Operation source)
        {
            return new OperationDataContract()
            {
                Create = source.Create,
                Delete = source.Delete,
                Read = source.Read,
                Update = source.Update,
            };
        }

        /// <summary>
        /// Overwrites all four flags on the existing target.
        /// </summary>
        public static void Populate(this Operation target, OperationDataContract source)
        {
            target.Create = source.Create;
            target.Delete = source.Delete;
            target.Read = source.Read;
            target.Update = source.Update;
        }
    }
}
