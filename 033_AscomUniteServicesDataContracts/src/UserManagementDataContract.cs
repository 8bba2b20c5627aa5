/*
 * Describes a user management endpoint: its URL, API version number and declared service
 * limitations.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
	public class UserManagementDataContract
	{
		[DataMember]
		public string Url { get; set; }

		[DataMember]
		public int ApiVersion { get; set; }

		[DataMember]
		public ServiceLimitationsDataContract Limitations { get; set; }
	}
}
