using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics;
using Ascom.Unite.EventAggregator.UtilityLibrary.Settings;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Ascom.Unite.EventAggregator.UtilityLibrary
{
	/// <summary>
	/// A helper class for authentication methods and functions.
	/// </summary>
	public class AuthenticationHelper
	{
        /// <summary>
        /// Base address for any operation.
        /// </summary>
		private readonly Uri baseAddress;

		/// <summary>
		/// Authentication helper constructor.
		/// </summary>
		/// <param name="siteSettings"><see cref="SiteSettings"/>.</param>
		public AuthenticationHelper(SiteSettings siteSettings)
		{
			baseAddress = new Uri($"https://{siteSettings.ServerUrlAndPort}/Services.WebApi/");
			CurrentUser = new UserIdentityInfo();
			CurrentUser.TokenAboutToExpire += CurrentUser_TokenAboutToExpire;
		}

		/// <summary>
		/// Event raised when token refresh fails.
		/// </summary>
		public event EventHandler<string>? RefreshTokenFailed;

		/// <summary>
		/// Refreshes the <see cref="UserIdentityInfo"/>, including <see cref="UserIdentityInfo.Jwt"/>,
		/// <see cref="UserIdentityInfo.OriginatorId"/> and the token expiration <see cref="DateTime"/>.
		/// </summary>
		/// <param name="sender">Sender method for the event.</param>
		/// <param name="e"><see cref="DateTime"/> of the point in time when the token is about to expire.</param>
		private async void CurrentUser_TokenAboutToExpire(object sender, DateTime e)
		{
			try
			{
				await RefreshToken();
			}
			catch (Exception ex)
			{
				RefreshTokenFailed?.Invoke(this, ex.Message);
			}
		}

		/// <summary>
		/// Class containing information on the client currently known by the authenticator.
		/// </summary>
		public UserIdentityInfo CurrentUser { get; }

		/// <summary>
		/// Post the login credentials to the authenticating web API, and sets the JSON Web Token (JWT)
		/// from it's response. Basis for all API calls to the web servers database service.
		/// </summary>
		/// <param name="loginCredentials">The <see cref="LoginCredentials"/> for the entity which shall be logged in.</param>
		/// <param name="stoppingToken">Cancellation signal which may lead to aborting the login process.</param>
		/// <returns>No result is given after execution.</returns>
		public async Task Login(LoginCredentials loginCredentials, CancellationToken stoppingToken)
		{
			using var client = new HttpClient { BaseAddress = baseAddress };
			string jsonCredentials = JsonConvert.SerializeObject(loginCredentials);
			var credentialsContent = new StringContent(jsonCredentials, Encoding.UTF8, "application/json");
			HttpResponseMessage response = await client.PostAsync("api/v2/Sts/Login", credentialsContent, stoppingToken);
			if (!response.IsSuccessStatusCode)
			{
				throw new Exception($"Unable to login: {response}");
			}

			LoginResult? result = JsonConvert.DeserializeObject<LoginResult>(await response.Content.ReadAsStringAsync());
			if (result == null || !result.Authenticated)
			{
				throw new Exception($"Unable to login to {baseAddress}.");
			}

			CurrentUser.Set(result.Jwt, result.UserName, result.OriginatorId, result.Expires);
		}

		/// <summary>
		/// Loop a login request, until cancelled or logged in.
		/// </summary>
		/// <param name="credentials">The <see cref="LoginCredentials"/> for the entity which is to login.</param>
		/// <param name="logger"><see cref="ILogger"/> used when logging.</param>
		/// <param name="stoppingToken">Cancellation signal which may lead to aborting the login process.</param>
		/// <returns>No result is given after execution.</returns>
		public async Task LoginUntilSuccess(LoginCredentials credentials, ILogger? logger,
			CancellationToken stoppingToken)
		{
			bool isSuccess;
			do
			{
				try
				{
					logger?.LogInformation("login...");
					await Login(credentials, stoppingToken);
					isSuccess = true;
					logger?.LogInformation("logged in.");
				}
				catch (OperationCanceledException) { break; }
				catch (Exception ex)
				{
					isSuccess = false;
					logger?.LogErrorEx("Unable to login. Retrying in 3s...", ex);
					await Task.Delay(3000, stoppingToken);
				}
			} while (!isSuccess && !stoppingToken.IsCancellationRequested);
		}

		/// <summary>
		/// Refreshes the credentials for a currently logged in user.
		/// </summary>
		/// <returns><see cref="Task"/> for refreshing credentials.</returns>
		private async Task RefreshToken()
		{
			using var client = new HttpClient { BaseAddress = baseAddress };
			string? jsonToken = JsonConvert.SerializeObject(CurrentUser.Jwt);
			var tokenContent = new StringContent(jsonToken, Encoding.UTF8, "application/json");
			HttpResponseMessage response = await client.PostAsync("api/v2/Sts/RefreshToken", tokenContent);
			if (!response.IsSuccessStatusCode)
			{
				RefreshTokenFailed?.Invoke(this, $"{response.StatusCode} {response.ReasonPhrase}");
				return;
			}

			LoginResult? result;
			result = JsonConvert.DeserializeObject<LoginResult>(await response.Content.ReadAsStringAsync());
			if (result == null || !result.Authenticated)
			{
				RefreshTokenFailed?.Invoke(this, result == null ? "Content is null" : "Not authenticated.");
				return;
			}

			CurrentUser.Set(result.Jwt, result.UserName, result.OriginatorId, result.Expires);
		}

		/// <summary>
		/// Login credentials class, containing a user-specific <see cref="UserName"/> and <see cref="Password"/>.
		/// </summary>
		/// <remarks>
		/// May alternatively contain an element to allow SAML / OpenID authentication, and the
		/// <see cref="SamlToken"/> and <see cref="OpenIdToken"/>.
		/// </remarks>
		public class LoginCredentials
		{
			/// <summary>
			/// User name.
			/// </summary>
			public string UserName { get; set; }

			/// <summary>
			/// User password.
			/// </summary>
			public string Password { get; set; }

			/// <summary>
			/// SAML token for authentication.
			/// </summary>
			public string? SamlToken { get; set; }

			/// <summary>
			/// OpenID token for authentication.
			/// </summary>
			public string? OpenIdToken { get; set; }
		}

		/// <summary>
		/// Login result class. Indicating <see cref="Authenticated"/>, containing <see cref="Jwt"/> and the expiration
		/// DateTime, in addition to <see cref="UserName"/> and <see cref="OriginatorId"/> to categorize the entity.
		/// </summary>
		public class LoginResult
		{
			/// <summary>
			/// Authentication status.
			/// </summary>
			public bool Authenticated { get; set; }

			/// <summary>
			/// JSON Web Token (JWT).
			/// </summary>
			public string Jwt { get; set; }

			/// <summary>
			/// DateTime of token expiration.
			/// </summary>
			public DateTime Expires { get; set; }

			/// <summary>
			/// User name.
			/// </summary>
			public string UserName { get; set; }

			/// <summary>
			/// Originator identifyer.
			/// </summary>
			public string OriginatorId { get; set; }
		}
	}
}
