namespace Ascom.Unite.EventAggregator.UtilityLibrary.Settings
{
	/// <summary>
	/// Database settings.
	/// </summary>
	public class DatabaseSettings
    {

		/// <summary>
		/// Gets/sets connection string.
		/// </summary>
		public string ConnectionString { get; set; }

	}
}
