/*
 * Describes a list of availability statuses plus Checksum and PrevChecksum strings of at most 10
 * characters. Each status entry names a user and a required address, and may list voice IDs. It
 * also carries a required list of availability codes taken from
 * UsdResponse.AvailabilityStatusCode. Path "." on both lists names the owning element itself
 * rather than a separate wrapper element.
 */
using System.Collections.Generic;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "availabilityInfo")]
	public class AvailabilityInfo:Usp
	{
		#region Public Properties

		[AsapList(Path = ".", ItemName = "Status")]
		public List<AvailabilityStatus> Status { get; set; }

		[AsapString(Path = "Checksum", MinLength = 1, MaxLength = 10)]
		public string Checksum { get; set; }

		[AsapString(Path = "PrevChecksum", MinLength = 1, MaxLength = 10)]
		public string PreviousChecksum { get; set; }

		#endregion

		public class AvailabilityStatus
		{
			#region Public Properties

			[AsapString(Path = "UserId", MinLength = 1, MaxLength = 100)]
			public string UserId { get; set; }

			/// <summary>
			/// Address is typed UniteAddress but declared through an AsapString attribute, with 1
			/// to 255 characters.
			/// </summary>
			[AsapString(Path = "Addr", Required = true, MinLength = 1, MaxLength = 255)]
			public UniteAddress Address { get; set; }

			[AsapList(Path = "VoiceIDs", ItemName = "VoiceID")]
			public List<VoiceID> VoiceIds { get; set; }

			[AsapList(Path = ".", ItemName = "Code", Required = true)]
			public List<AvailabilityCode> Code { get; set; }

			[AsapString(Path = "StoragePos", MinLength = 1, MaxLength = 255)]
			public string StoragePosition { get; set; }

			[AsapString(Path = "Description", MinLength = 1, MaxLength = 50)]
			public string Description { get; set; }

			#endregion

			/// <summary>
			/// One voice ID, with its kind held in the type attribute and the ID itself in the
			/// element's own content (Path ".").
			/// </summary>
			public class VoiceID
			{
				#region Public Enums

				/// <summary>
				/// The wire names intern, extern and mobile come from the Name arguments. NotSet is
				/// 0 and is both default and undefined.
				/// </summary>
				public enum VoiceType
				{
					[AsapEnumMember(IsDefault = true, IsUndefined = true)]
					NotSet = 0,
					[AsapEnumMember(Name="intern")]
					Internal = 1,
					[AsapEnumMember(Name = "extern")]
					External = 2,
					[AsapEnumMember(Name = "mobile")]
					Mobile = 3
				}
				#endregion

				#region Public Properties

				[AsapEnum(Path="@type")]
				public VoiceType Type { get; set; }

				[AsapString(Path = ".", MinLength = 1, MaxLength = 255)]
				public string VoiceId { get; set; }
				#endregion
			}

			/// <summary>
			/// Wraps a single required numeric status code so it can be a list item.
			/// </summary>
			public class AvailabilityCode
			{
				#region Public Properties

				[AsapEnum(Path = ".", Required = true, SerializeAsNumber = true)]
				public UsdResponse.AvailabilityStatusCode Code { get; set; }
				#endregion
			}
		}
	}
}
