/*
 * Data contract enums for alerts, access right groups and setting category levels. Only members
 * marked EnumMember belong to each contract. Several enums also declare unattributed aliases that
 * share a number with an attributed member, so code can use either name for the same value. Many
 * members have explicit, sparse numbers, so a raw number cast in from outside may match no named
 * member.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
	/// <summary>
	/// Members take 0 to 4 in declaration order.
	/// </summary>
	[DataContract]
	public enum AccessRightGroupKindContract
	{
		[EnumMember] Other,
		[EnumMember] Predefined,
		[EnumMember] Hidden,
		[EnumMember] License,
		[EnumMember] Custom
	}

	[DataContract]
	public enum AlertActionEnum
	{
		[EnumMember] Unknown = 0,
		[EnumMember] Send    = 1,
		[EnumMember] Update  = 2,
		[EnumMember] Delete  = 3
	}

	[DataContract]
	public enum AlertCategoryEnum
	{
		/// <summary>
		/// Value 1 has no member: None is 0 and Xray starts at 2, so an incoming 1 names nothing.
		/// </summary>
		[EnumMember] None = 0,
		[EnumMember] Xray = 2,
		[EnumMember] Monitoring = 3,
		[EnumMember] Lab = 4,
		[EnumMember] Fire = 5,
		[EnumMember] Personal = 6,
		[EnumMember] NurseCall = 7,
		[EnumMember] AssistanceCall = 8,
		[EnumMember] LavatoryCall = 9,
		[EnumMember] Emergency = 10,
		[EnumMember] ServiceCall = 11,
		[EnumMember] MedicalCall = 12,
		[EnumMember] PMTechnical = 13,
		[EnumMember] CategoryA = 14,
		[EnumMember] CategoryB = 15,
		[EnumMember] CategoryC = 16,
		[EnumMember] CategoryD = 17,
		[EnumMember] CategoryE = 18,
		[EnumMember] CodeA = 19,
		[EnumMember] CodeB = 20,
		[EnumMember] Task = 21,
		[EnumMember] Failure = 22,
		[EnumMember] BloodFiltration = 23,
		[EnumMember] BloodGasAnalyzer = 24,
		[EnumMember] AnesthesiaDeliverUnit = 25,
		[EnumMember] HeartLungMachine = 26,
		[EnumMember] Incubator = 27,
		[EnumMember] InfusionPump = 28,
		[EnumMember] Ventilator = 29,

		/// <summary>
		/// Other names the presentation uses for the members above; without EnumMember they
		/// serialize under the names above. NoCategory, Missing and Unspecified all mean no
		/// category; Unknown stands for no value a template can hold.
		/// </summary>
		NoCategory = None,
		Missing = None,
		Unspecified = None,
		/// <summary>
		/// Unknown at -1 shares its number with no EnumMember member, so the data contract
		/// serializer has no name to write for it.
		/// </summary>
		Unknown = -1,
		/// <summary>
		/// Each alias compiles to its target's number; for example, PatientMonitor is 3 and
		/// BloodGasAnalysis is 24. Comparing an alias with its target gives true, and ToString may
		/// print either name.
		/// </summary>
		PatientMonitor = Monitoring,
		Laboratory = Lab,
		EmergencyCall = Emergency,
		Medical = MedicalCall,
		PatientMonitorTechnical = PMTechnical,
		BloodGasAnalysis = BloodGasAnalyzer
	}

	[DataContract]
	public enum AlertColorEnum
	{
		[EnumMember] Red = 0,
		[EnumMember] Green = 1,
		[EnumMember] Blue = 2,
		[EnumMember] Yellow = 3,
		[EnumMember] Orange = 4,
		[EnumMember] Cyan = 5,
		[EnumMember] Purple = 6,
		[EnumMember] Brown = 7,
		[EnumMember] Burgundy = 8,
		[EnumMember] Pink = 9,
		[EnumMember] Grey = 10,
		[EnumMember] Black = 11,
		[EnumMember] White = 12,
		/// <summary>
		/// None sits at 255 in the middle of the list, while Magenta continues at 13 after White's
		/// 12. The colours therefore run 0 to 18 without a gap, and None lies outside that range.
		/// </summary>
		[EnumMember] None = 255,
		[EnumMember] Magenta = 13,
		[EnumMember] LightBlue = 14,
		[EnumMember] LightGreen = 15,
		[EnumMember] LightYellow = 16,
		[EnumMember] LightCyan = 17,
		[EnumMember] LightMagenta = 18
	}

	[DataContract]
	public enum AlertDeliveredStatusEnum
	{
		/// <summary>
		/// Values are explicit and grouped by range: Ok at 200, then 300 to 320, 400 to 442, and
		/// 1001 to 1007 for the SendStatus names. Numbers between these ranges have no member.
		/// </summary>
		[EnumMember] Ok = 200,
		[EnumMember] TryAgain = 300,
		[EnumMember] TempNotAvailable = 301,
		[EnumMember] Congestion = 320,
		[EnumMember] Error = 400,
		[EnumMember] CommunicationError = 401,
		[EnumMember] TransportError = 402,
		[EnumMember] MessageNotUnderstood = 410,
		[EnumMember] AddressNotUnderstood = 411,
		[EnumMember] DeleteNotPossible = 412,
		[EnumMember] ServiceNotPermitted = 413,
		[EnumMember] ServiceNotSupported = 414,
		[EnumMember] LoginRequired = 415,
		[EnumMember] AddresseeUnknown = 420,
		[EnumMember] AddresseeAbsent = 421,
		[EnumMember] AddressDiverted = 422,
		[EnumMember] AddresseeNotReachable = 423,
		[EnumMember] AddresseeDivertionFailed = 424,
		[EnumMember] AddresseeNotConfigured = 425,
		[EnumMember] AddresseeOffline = 426,
		[EnumMember] DeletedTooOld = 430,
		[EnumMember] DeletedRemotely = 431,
		[EnumMember] SenderNotInNumberplan = 440,
		[EnumMember] SenderNotPermitted = 441,
		[EnumMember] DestinationNotInNumberplan = 442,

		[EnumMember] SendStatusCommunicationError = 1001,
		[EnumMember] SendStatusTimeToLiveTimeout = 1002,
		[EnumMember] SendStatusReplyTimeout = 1003,
		[EnumMember] SendStatusUnsError = 1004,
		[EnumMember] SendStatusUtpQueueFull = 1005,
		[EnumMember] SendStatusSenderNotInUns = 1006,
		[EnumMember] SendStatusDestinationNotInUns = 1007,
	}

	[DataContract]
	public enum AlertIndicationEnum
	{
		[EnumMember] Silent = 0,
		[EnumMember] OneBleep = 1,
		[EnumMember] TwoBleep = 2,
		[EnumMember] ThreeBleep = 3,
		[EnumMember] FourBleep = 4,
		[EnumMember] FiveBleep = 5,
		/// <summary>
		/// TenBleep follows FiveBleep at 6, so the number is a position in the list, not a count of
		/// bleeps; Sound06 aliases it.
		/// </summary>
		[EnumMember] TenBleep = 6,
		[EnumMember] Siren = 7,

		/// <summary>
		/// Other names the presentation uses for the members above; without EnumMember they
		/// serialize under the names above.
		/// </summary>
		None = Silent,
		Sound01 = OneBleep,
		Sound02 = TwoBleep,
		Sound03 = ThreeBleep,
		Sound04 = FourBleep,
		Sound05 = FiveBleep,
		Sound06 = TenBleep,
		Sound07 = Siren
	}

	[DataContract]
	public enum AlertPriorityEnum
	{
		[EnumMember] Low = 0,
		[EnumMember] Medium = 1,
		[EnumMember] High = 2,
		[EnumMember] Alarm = 3
	}

	[DataContract]
	public enum AlertResponseOptionEnum
	{
		/// <summary>
		/// Each alias below equals one of these three values, so NoResponse, Response and
		/// ResponseComment are 0, 1 and 2.
		/// </summary>
		[EnumMember] None      = 0,
		[EnumMember] Accept    = 1,
		[EnumMember] AcceptReject = 2,

		/// <summary>
		/// Other names the presentation uses for the members above.
		/// </summary>
		NoResponse = None,
		Response = Accept,
		ResponseComment = AcceptReject
	}

	[DataContract]
	public enum AlertResponseStatusEnum
	{
		[EnumMember] Accepted = 0,
		[EnumMember] Rejected = 1,
	}

	[DataContract]
	public enum AlertSendStatusEnum
	{
		[EnumMember] NotSent  = 0,
		[EnumMember] Sending  = 1,
		[EnumMember] Finished = 2,
		[EnumMember] SendQueueFull = 3,
		[EnumMember] DataError     = 4
	}

	[DataContract]
	public enum ApplicationSettingCategoryLevelEnum
	{
		/// <summary>
		/// Menu levels run 1 to 6 and leave 7 to 9 free. Page and Section take 10 and 11 and Object
		/// takes 20, so every menu level compares below Page numerically.
		/// </summary>
		[EnumMember] Undefined = 0,
		[EnumMember] MenuLevel1 = 1,
		[EnumMember] MenuLevel2 = 2,
		[EnumMember] MenuLevel3 = 3,
		[EnumMember] MenuLevel4 = 4,
		[EnumMember] MenuLevel5 = 5,
		[EnumMember] MenuLevel6 = 6,
		[EnumMember] Page = 10,
		[EnumMember] Section = 11,
		[EnumMember] Object = 20,
	}
}
