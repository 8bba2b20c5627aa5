/*
 * Serializable enums for data link kinds, data link target types and organization kinds, each
 * member written by name through EnumMember.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
	[DataContract]
	public enum DataLinkKind
	{
		[EnumMember] DeleteAllowed,
		[EnumMember] DeleteSupportedApiSupplied,
		[EnumMember] DeleteNotAllowed
	}

	[DataContract]
	public enum DataLinkType
	{
		[EnumMember] AssignmentArea,
		[EnumMember] DeviceAddress,
		[EnumMember] Location,
		[EnumMember] MessagingGroup,
		[EnumMember] Organization,
		[EnumMember] User,
		[EnumMember] EventKind,
		[EnumMember] Integration,
		[EnumMember] Event,
		[EnumMember] MessageTemplate,
		/// <summary>
		/// The other members take 0 to 9 in declaration order. None is fixed at 1000, outside that
		/// range, so members added before it keep numbering from 10.
		/// </summary>
		[EnumMember] None = 1000
	}

    [DataContract]
    public enum OrganizationKind
    {
        [EnumMember] Department,
        [EnumMember] Unit,
        [EnumMember] Custom
    }
}
