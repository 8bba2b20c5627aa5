/*
 * Describes a call setup request: the call type, what to dial and display, and the audio modes. It
 * also covers indication settings (break-through, code, colour) plus an optional tag. Each mode
 * enum reserves -1 as NotSet, marked default and not-set, and a top value marked undefined. Their
 * properties start at NotSet, so an instance built without those values stays distinguishable from
 * one with an explicit choice. CallType is the only Required field.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "callSetup")]
	public class CallSetup:Usp
	{
		#region Public Fields

		/// <summary>
		/// -1 marks the code as not set and falls outside the valid 0 to 99 range.
		/// </summary>
		public const int IndicationCodeNotSet = -1;
		/// <summary>
		/// 0 lies below the TTL Min of 1, so it can serve as a not-set value for TimeToLive. A new
		/// instance's TimeToLive is 0, the int default.
		/// </summary>
		public const int TimeToLiveNotSet = 0;
		/// <summary>
		/// Equals both the Prio attribute Default and Priority's starting value. A fresh instance
		/// therefore already holds the default priority 6.
		/// </summary>
		public const int PriorityNotSet = 6;
		#endregion

		#region Public Enums

		/// <summary>
		/// Here NotSet (-1) and Undefined (4) are separate members. NotSet carries the
		/// default/not-set flags; Undefined carries the undefined flag.
		/// </summary>
		public enum CallTypeValues
		{
            [AsapEnumMember(IsDefault = true, IsNotSet = true)]
            NotSet = -1,
			NormalCall = 0,
			ConferenseCallIndividualMemberInit = 1,
			ConferenseCallInit = 2,
			NormalCallPTT = 3,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 4
		}

		public enum SpeakerModeValues
		{
            [AsapEnumMember(IsDefault = true, IsNotSet = true)]
            NotSet = -1,
			Off = 0,
			Normal = 1,
			Loud = 2,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 3
		}

		public enum MicModeValues
		{
            [AsapEnumMember(IsDefault = true, IsNotSet = true)]
            NotSet = -1,
			PTT = 0,
			On = 1,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 2
		}

		public enum AnswerModeValues
		{
            [AsapEnumMember(IsDefault = true, IsNotSet = true)]
            NotSet = -1,
			Manual = 0,
			Auto = 1,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 2
		}

		public enum DisconnectModeValues
		{
            [AsapEnumMember(IsDefault = true, IsNotSet = true)]
            NotSet = -1,
			Manual = 0,
			Auto = 1,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 2
		}

		public enum AutoSpeechValues
		{
            [AsapEnumMember(IsDefault = true, IsNotSet = true)]
            NotSet = -1,
			SpeechMonitoringPassiveOnly = 0,
			SpeechMonitoringPassiveAndActive = 1,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 2
		}

		/// <summary>
		/// Unlike the mode enums, NotSet here is 0 and Undefined is 1, so the real colours start at
		/// 2. The Color property has no initializer and starts at NotSet.
		/// </summary>
		public enum IndicationColor
		{
			[AsapEnumMember(IsDefault = true, IsNotSet = true)]
			NotSet = 0,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 1,
			Red = 2,
			Green = 3,
			Blue = 4,
			Yellow = 5,
			Orange = 6,
			Cyan = 7,
			Purple = 8,
			Brown = 9,
			Burgundy = 10,
			Pink = 11,
			Grey = 12,
			Black = 13,
			White = 14
		}

		#endregion

		#region Public Properties

		[AsapNumber(Path = "TTL", Min = 1, Max = 999999)]
		public int TimeToLive { get; set; }
		/// <summary>
		/// Required, yet it starts at NotSet (-1). A caller is expected to assign a real call type
		/// before the message is built.
		/// </summary>
		[AsapEnum(Required=true, SerializeAsNumber = true)]
		public CallTypeValues CallType { get; set; } = CallTypeValues.NotSet;

		[AsapFlag]
		public bool CallResponseReq { get; set; }

		[AsapString(Path = "DisplayText", MaxLength = 1000)]
		public string DisplayText { get; set; }

		[AsapString(MaxLength = 32)]
		public string DigitsToDial { get; set; }

		/// <summary>
		/// The path targets the prefix attribute of the same DigitsToDial element that DigitsToDial
		/// fills.
		/// </summary>
		[AsapString(Path = "DigitsToDial/@prefix", MaxLength = 32)]
		public string DigitsToDialPrefix { get; set; }

		[AsapString(Path = "A_number", MaxLength = 32)]
		public string ANumber { get; set; }

		[AsapNumber(Path = "Prio", Min = 1, Max = 9, Default = 6)]
		public int Priority { get; set; } = 6;

		[AsapEnum(SerializeAsNumber = true)]
		public SpeakerModeValues SpeakerMode { get; set; } = SpeakerModeValues.NotSet;

		[AsapEnum(SerializeAsNumber = true)]
		public MicModeValues MicMode { get; set; } = MicModeValues.NotSet;
		[AsapEnum(SerializeAsNumber = true)]
		public AnswerModeValues AnswerMode { get; set; } = AnswerModeValues.NotSet;

		[AsapEnum(SerializeAsNumber = true)]
		public DisconnectModeValues DisconnectMode { get; set; } = DisconnectModeValues.NotSet;

		[AsapEnum(SerializeAsNumber = true)]
		public AutoSpeechValues AutoSpeech { get; set; } = AutoSpeechValues.NotSet;
		/// <summary>
		/// BreakThrough and Color both sit under the Indic element, while IndicationCode uses its
		/// own IndicCode path.
		/// </summary>
		[AsapFlag(Path = "Indic/BreakThr")]
		public bool BreakThrough { get; set; }

		/// <summary>
		/// A new instance starts at -1, the not-set marker.
		/// </summary>
		[AsapNumber(Path = "IndicCode", Min = 0, Max = 99, Default = IndicationCodeNotSet)]
		public int IndicationCode { get; set; } = IndicationCodeNotSet;

		[AsapEnum(Path = "Indic/Colour")]
		public IndicationColor Color { get; set; }

		/// <summary>
		/// The only string here with a MinLength, 1; the others set just a maximum length.
		/// </summary>
		[AsapString(MinLength = 1, MaxLength = 25)]
		public string Tag { get; set; }

		#endregion

	}
}
