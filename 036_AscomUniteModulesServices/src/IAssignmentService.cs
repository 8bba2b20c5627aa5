/*
 * Declares the WCF service contract through which assignments are pushed to a module, in three
 * versioned operations each identified by its SOAP Action.
 */
#pragma warning disable 1591

namespace Ascom.Unite.Modules.Services
{
	using System.ComponentModel;
	using System.ServiceModel;

	using Ascom.Unite.Modules.Services.DataContracts;

	[ServiceContract]
	public interface IAssignmentService
	{
		[OperationContract(Action = "SetAssignments")]
		[Description("Push assignments to module v1")]
		ResponseDataContract SetAssignments(string serverId, AssignmentDataContract1[] assignments);

		/// <summary>
		/// Versions 2 and 3 add the location ids, and version 3 sends each assignment as a string
		/// instead of a contract object.
		/// </summary>
		[OperationContract(Action = "SetAssignments2")]
		[Description("Push assignments to module v2")]
		ResponseDataContract SetAssignments2(string serverId, int[] locationIds, AssignmentDataContract2[] assignments);

		[OperationContract(Action = "SetAssignments3")]
		[Description("Push assignments to module v3")]
		ResponseDataContract SetAssignments3(string serverId, int[] locationIds, string[] assignments);
	}
}
