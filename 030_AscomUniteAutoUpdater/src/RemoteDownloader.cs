using System;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace Ascom.Unite.AutoUpdater
{
    /// <summary>
    /// Downloads files over HTTP(S).
    /// </summary>
    public class RemoteDownloader : IDownloader
    {
        public Task<byte[]> GetFile(Uri uri)
        {
            return GetFile(uri, null);
        }

        /// <exception cref="FileNotFoundException">The file could not be downloaded; the inner exception is the <see cref="WebException"/>.</exception>
        /// <exception cref="AuthenticationException">The secure connection to the server failed.</exception>
        public async Task<byte[]> GetFile(Uri uri, IProgress<Tuple<int, long>> progress)
        {
            using (var client = new WebClient())
            {
                if (progress != null)
                {
                    client.DownloadProgressChanged += (s, e) => progress.Report(new Tuple<int, long>(e.ProgressPercentage, e.BytesReceived));
                }

                try
                {
                    return await client.DownloadDataTaskAsync(uri);
                }
                catch (WebException e) when (e.InnerException is AuthenticationException authenticationException)
                {
                    throw authenticationException;
                }
                catch (WebException e)
                {
                    throw new FileNotFoundException($"Could not download '{uri}'.", e);
                }
            }
        }
    }
}
