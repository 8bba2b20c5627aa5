using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts
{
	/// <summary>
	/// Root of ClientInstallerSettings.xml: one entry per application settings name.
	/// </summary>
	[DataContract]
	public class SettingsDataContract
	{
		[DataMember]
		public Collection<InstallerSettingsDataContract> ApplicationSettingsArray { get; set; }
	}
}
