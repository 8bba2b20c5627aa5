/*
 * Copies the create, read, update and delete flags from the module operation contract to the
 * service one; a null source throws NullReferenceException.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    using Ascom.Unite.Services.DataContracts;

    public static class OperationConverter
    {
        public static OperationDataContract Convert(this Modules.Services.DataContracts.OperationDataContract source)
        {
            return new OperationDataContract()
                {
                    Create = source.Create,
                    Delete = source.Delete,
                    Read = source.Read,
                    Update = source.Update
                };
        }
    }
}
