/*
 * Describes the reply to a call setup: a required response value with the wire names accepted,
 * rejected, completed or failed, plus a priority from 1 to 9 that starts at 6.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "callSetupResponse")]
	public class CallSetupResponse:Usp
	{
		#region Public Fields

		public const int PriorityNotSet = 6;
		#endregion

		#region Public Enums

		public enum CallResponseValues
		{
            /// <summary>
            /// NotSet is 0, so an unassigned CallResponse reads as NotSet.
            /// </summary>
            [AsapEnumMember(IsDefault = true, IsUndefined = true)] NotSet = 0,
			[AsapEnumMember(Name="accepted")] Accepted = 1,
			[AsapEnumMember(Name = "rejected")] Rejected = 2,
			[AsapEnumMember(Name = "completed")] Completed = 3,
			[AsapEnumMember(Name = "failed")] Failed = 4
		}
		#endregion

		#region Public Properties

		[AsapEnum(Path = "CallResp", Required=true)]
		public CallResponseValues CallResponse { get; set; }

		[AsapNumber(Path = "Prio", Min = 1, Max = 9, Default = 6)]
		public int Priority { get; set; } = PriorityNotSet;


		#endregion
	}
}
