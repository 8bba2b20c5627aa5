/*
 * Carries the server host, the port and the install location as strings, the port included, plus a
 * flag that enables multiple servers.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts
{
	[DataContract]
	public class ClientSettingsDataContract
	{
		[DataMember]
		public string ServerHost { get; set; }

		[DataMember]
		public string ServerPort { get; set; }

		[DataMember]
		public string InstallLoc { get; set; }

		[DataMember]
		public bool EnableMultipleServers { get; set; }
	}
}
