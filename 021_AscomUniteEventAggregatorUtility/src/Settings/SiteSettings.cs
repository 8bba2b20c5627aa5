namespace Ascom.Unite.EventAggregator.UtilityLibrary.Settings
{
	/// <summary>
	/// Class meant to hold host & server settings, as designed by adjustment of the appsettings.json
	/// file as applied.
	/// </summary>
	public class SiteSettings
	{
		/// <summary>
		/// Url of the host server.
		/// </summary>
		public string ServerUrl { get; set; }

		/// <summary>
		/// Port through which the connection is established.
		/// </summary>
		public int ServerPort { get; set; }

		/// <summary>
		/// Url and port of the host server connection.
		/// </summary>
		public string ServerUrlAndPort => $"{ServerUrl}:{ServerPort}";
	}
}
