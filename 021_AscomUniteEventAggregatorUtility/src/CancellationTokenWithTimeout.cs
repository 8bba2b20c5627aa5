using System;
using System.Threading;

namespace Ascom.Unite.EventAggregator.UtilityLibrary
{
	/// <summary>
	/// Combines an optional caller token with a timeout; Token is cancelled by whichever fires
	/// first. Dispose the instance to release the timer.
	/// </summary>
	public class CancellationTokenWithTimeout : IDisposable
	{
		private readonly CancellationTokenSource timeoutCts;
		private readonly CancellationTokenSource linkedCts;

		/// <summary>
		///  Initializes a new instance of the <see cref="CancellationTokenWithTimeout" /> class.
		/// </summary>
		/// <param name="cancellationToken">Source cancellation token</param>
		/// <param name="timeout">Timeout to apply to this cancellation token</param>
		/// <remarks>A <see cref="Timeout" /> of -1 will result in an infinite timeout.</remarks>
		public CancellationTokenWithTimeout(CancellationToken? cancellationToken, int timeout)
		{
			// CancellationTokenSource constructor will throw for negative timeout values other than -1, so ensure no negative values other than -1
			int adjustedTimeout = timeout <= 0 ? Timeout.Infinite : timeout;

			// The timeout starts counting here, at construction, not when Token is first read.
			// Zero or a negative value means no timeout at all, so 0 never fires rather than
			// firing immediately.
			timeoutCts = new CancellationTokenSource(adjustedTimeout);

			if (cancellationToken != null)
			{
				// A linked source exists only when a caller token is given; otherwise Token is the
				// timeout token alone.
				linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken.Value, timeoutCts.Token);
			}
		}

		/// <summary>
		/// Gets <see cref="System.Threading.CancellationToken" /> instance.  If this <see cref="CancellationTokenWithTimeout" /> instance was created with a <see cref="CancellationToken" /> and or a <see cref="Timeout" />, the returned <see cref="CancellationToken" /> will respond to either or both.
		/// </summary>
		/// <returns>Valid <see cref="CancellationToken" />.</returns>
		/// <exception cref="ObjectDisposedException">Thrown if the instance of this class has been disposed.</exception>
		public CancellationToken Token => linkedCts?.Token ?? timeoutCts.Token;

		/// <summary>
		/// Disposes this <see cref="CancellationTokenWithTimeout" /> object.
		/// </summary>
		public void Dispose()
		{
			timeoutCts?.Dispose();
			// linkedCts is null when no caller token was given.
			linkedCts?.Dispose();
		}
	}
}
