namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	/// <summary>
	/// State of the wizard as a whole and of each package, from detection to the applied result.
	/// </summary>
	public enum InstallationState
	{
		Initializing,
		DetectedAbsent,
		DetectedPresent,
		DetectedNewer,
		Applying,
		Applied,
		Failed
	}
}
