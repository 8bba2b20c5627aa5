/*
 * Reports, for one named dependency, how many rows it holds and whether it depends on the user
 * table.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
	[DataContract]
	public class UserDependenciesDataContract
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public int NumberOfRows { get; set; }

		[DataMember]
		public bool IsDependentOnUserTable { get; set; }
	}
}
