using System;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// The type name does not match its file name, so search by type name. The path is given to the
    /// backup operation as is, and this signature makes no check on it.
    /// </summary>
    public interface IDatabaseManagementFacade
    {
        /// <summary>
        /// Backup the Unite database
        /// </summary>
        /// <param name="path">backup path provided by the Unite.UI</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task BackupDatabase(string path,  Func<Exception, bool> error = null);

    }
}
