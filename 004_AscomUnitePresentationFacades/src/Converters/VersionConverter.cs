/*
 * Builds a version model from a version data contract by hand, without AutoMapper.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class VersionConverter
    {
        public static VersionModel Convert(this VersionDataContract dataContract)
        {
            // For example, parts 1, 2, 3 and 4 give version 1.2.3.4. System.Version throws
            // ArgumentOutOfRangeException if any part is negative.
            return new VersionModel
                {
                    AssemblyName = dataContract.AssemblyName,
                    Version = new System.Version(dataContract.Major, dataContract.Minor, dataContract.Build, dataContract.Revision)
                };
        }
    }
}
