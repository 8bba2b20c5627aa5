using System;
using System.Timers;

namespace Ascom.Unite.EventAggregator.UtilityLibrary
{
	/// <summary>
	/// Class meant to hold user identity information.
	/// </summary>
	public class UserIdentityInfo
	{
        /// <summary>
        /// Timer class object used to synchronize identity expiry.
        /// </summary>
		private Timer expirationTimer;

        /// <summary>
        /// Event handler to be raised when identity is about to expire.
        /// </summary>
		public event EventHandler<DateTime>? TokenAboutToExpire;

        /// <summary>
        /// Event method which is raised within a time interval before the identity is about to expire.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Timer elapsed event arguments.</param>
		private void ExpirationTimer_Elapsed(object? sender, ElapsedEventArgs e)
		{
			// This runs on a timer thread, or synchronously inside Set.
			TokenAboutToExpire?.Invoke(this, Expires);
		}

		/// <summary>
		/// Sets the identity information.
		/// </summary>
		/// <param name="jwt">JSON Web Token to authorize the identity.</param>
		/// <param name="username">Username of the identity.</param>
		/// <param name="originatorId">Identifier of the identity.</param>
		/// <param name="expires">DateTime of the identity token expiry.</param>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public void Set(string jwt, string username, string originatorId, DateTime expires)
		{
            // Check if token has expired
			var now = DateTime.UtcNow;
			// Expiry up to 5 s in the past is accepted. The check throws before any field changes,
			// so the previous identity stays intact.
			if (expires < now - TimeSpan.FromSeconds(5))
			{
				throw new ArgumentOutOfRangeException("Token has expired");
			}

			Username = username;
			OriginatorId = originatorId;
			Jwt = jwt;
			Expires = expires;

			// Authentication is declared stale: dispose previous expiration timer.
			if (expirationTimer != null)
			{
				expirationTimer.Elapsed -= ExpirationTimer_Elapsed; // Avoid memory leaks
				expirationTimer.Dispose();
			}

			// Setting up new timer.
			var about = expires - TimeSpan.FromMinutes(5);
			// The event is due 5 minutes before expiry; with expiry at 10:30 and now 10:00, the
			// one-shot timer fires after 25 minutes.
			if (now < about)
			{
				// Max keeps the interval above zero, which Timer requires.
				expirationTimer = new Timer(Math.Max(1, (about - now).TotalMilliseconds)) { AutoReset = false };
				expirationTimer.Elapsed += ExpirationTimer_Elapsed;
				expirationTimer.Start();
			}
			else
			{
				// Inside the last 5 minutes, the event is raised synchronously from Set.
				// AuthenticationHelper then starts a refresh, which calls Set again.
				ExpirationTimer_Elapsed(this, null);
			}
		}

		/// <summary>
		/// Gets the user name.
		/// </summary>
		public string Username { get; private set; }

		/// <summary>
		/// Gets the originator ID.
		/// </summary>
		public string OriginatorId { get; private set; }

		/// <summary>
		/// Gets JSON web token.
		/// </summary>
		public string Jwt { get; private set; }

		/// <summary>
		/// Gets date and time the token expires.
		/// </summary>
		public DateTime Expires { get; private set; }
	}
}
