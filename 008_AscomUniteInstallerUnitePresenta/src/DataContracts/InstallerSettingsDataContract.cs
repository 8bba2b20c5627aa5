/*
 * One named entry of the installer settings: a Name plus nested client settings, activation flags
 * and application settings, each left null when its element is absent.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts
{
	[DataContract]
	public class InstallerSettingsDataContract
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public ClientSettingsDataContract ClientSettings { get; set; }

		[DataMember]
		public ApplicationsThatWereActivatedDataContract ApplicationsThatWereActivated { get; set; }

		[DataMember]
		public ApplicationsSettingsDataContract ApplicationsSettings { get; set; }
	}
}
