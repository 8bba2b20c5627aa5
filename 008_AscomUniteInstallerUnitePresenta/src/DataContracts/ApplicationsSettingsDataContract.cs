/*
 * Serializes three application settings as strings: the AlarmAgent client id and service ports,
 * and the EventView client description.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts
{
	[DataContract]
	public class ApplicationsSettingsDataContract
	{
		[DataMember]
		public string AlarmAgentClientId { get; set; }

		[DataMember]
		public string AlarmAgentServicePorts { get; set; }

		[DataMember]
		public string EventViewClientDescription { get; set; }
	}
}
