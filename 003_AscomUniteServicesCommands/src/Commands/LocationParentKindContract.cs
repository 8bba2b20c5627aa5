/*
 * Serializable enum in which Building through Room take 0 to 3, while DutyArea and Organization
 * are fixed at 6 and 7. Values 4 and 5 have no member.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
	[DataContract]
	public enum LocationParentKindContract
	{
		[EnumMember] Building,
		[EnumMember] Floor,
		[EnumMember] Corridor,
		[EnumMember] Room,
		[EnumMember] DutyArea = 6,
        [EnumMember] Organization = 7
	}
}
