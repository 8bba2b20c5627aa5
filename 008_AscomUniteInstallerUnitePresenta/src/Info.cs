namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
	/// <summary>
	/// Information about an installed product found in the registry.
	/// </summary>
	public class Info
	{
		/// <summary>
		/// Gets or sets the uninstall command line.
		/// </summary>
		public string Uninstall { get; set; }

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the display version.
		/// </summary>
		public string Version { get; set; }
	}
}
