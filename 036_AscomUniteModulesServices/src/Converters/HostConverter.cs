/*
 * Builds a service host contract from a source host and adds the source address to the host string
 * unless a path is already present.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class HostConverter
    {
        #region Conversion Methods

        public static HostDataContract Convert(this SourceHostDataContract sourceHost, string sourceAddress)
        {
            var hostDataContract = new HostDataContract
            {
                Id = sourceHost.Id
            };

            // A slash at index 1 or later keeps Host as it is, so "a/b" stays "a/b". With no
            // slash, or a slash only at index 0, the address is appended: Host "h" with address
            // "x" gives "h/x".
            if (sourceHost.Host.IndexOf('/') > 0)
            {
                hostDataContract.Host = sourceHost.Host;
            }
            else
            {
                hostDataContract.Host = sourceHost.Host + "/" + sourceAddress;
            }
            
            hostDataContract.SourceId = sourceHost.UniqueSourceId;
            return hostDataContract;
        }

        #endregion
    }
}
