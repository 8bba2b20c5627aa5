using System;
using System.Threading.Tasks;

namespace Ascom.Unite.AutoUpdater
{
    /// <summary>
    /// Gets a file from the update server.
    /// </summary>
    public interface IDownloader
    {
        Task<byte[]> GetFile(Uri uri);

        /// <param name="progress">Reports the percentage and the number of bytes received.</param>
        Task<byte[]> GetFile(Uri uri, IProgress<Tuple<int, long>> progress);
    }
}
