namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    /// <summary>
    /// Values of <see cref="ModuleOperationServiceFault.OperationStatus"/>: the status codes a module
    /// returns (see ModuleOperationStatusDataContract).
    /// </summary>
    public static class ModuleOperationStatus
    {
        public const int ModuleUsedByOtherServer = 101;

        public const int InternalErrorServerModuleNotAvailable = 103;

        public const int ItemExists = 105;

        public const int SerialNumberLimitReached = 108;
    }
}
