/*
 * Holds one serialized boolean per client application (AlarmAgent, EventView, Assign and
 * UniteAMClient), marking whether each was activated; a flag left unset is false.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts
{
	[DataContract]
	public class ApplicationsThatWereActivatedDataContract
	{
		[DataMember]
		public bool AlarmAgentWasActivated { get; set; }

		[DataMember]
		public bool EventViewWasActivated { get; set; }

		[DataMember]
		public bool AssignWasActivated { get; set; }

		[DataMember]
		public bool UniteAMClientWasActivated { get; set; }
	}
}
