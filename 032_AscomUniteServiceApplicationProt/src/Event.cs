/*
 * Describes an event notification. It carries a required ID, type and state, plus optional
 * strings, a priority, a level from 0 to 99 and the time it occurred. An optional section holds
 * two request flags. Type and Priority are declared SerializeAsNumber; State is not, so it goes by
 * its member form. The zero member of both enums here is marked default and undefined, so a new
 * instance starts with None and NotSet.
 */
using System;

namespace Ascom.Unite.ServiceApplicationProtocol
{
	[AsapClass(Name = "event")]
	public class Event : Usp
	{
		#region Public Fields

		/// <summary>
		/// Matches the Level attribute Default of 0 and the int default, so a fresh Level is
		/// already not set.
		/// </summary>
		public const int LevelNotSet = 0;
		#endregion

		#region Public Enums

		public enum EventType
		{
			[AsapEnumMember(IsDefault = true, IsUndefined = true)]
			None = 0,
			Call = 1,
			WorkFlow = 2,
			Reminder = 3,
			Recall = 4,
			Presence = 5,
			SpeechConnect = 6,
			SystemError = 7,
			ServiceTask = 8,
			RoundingTask = 9,
			Swing = 10,
			Capture = 11
		}

		public enum EventState
		{
			[AsapEnumMember(IsDefault = true, IsUndefined = true)]
			NotSet = 0,
			Set = 1,
			Update = 2,
			Clear = 3
		}
		#endregion

		#region Public Properties

		[AsapString(Path = "ID", MinLength = 1, MaxLength = 255, Required = true)]
		public string EventId { get; set; }

		[AsapEnum(Required = true, SerializeAsNumber = true)]
		public EventType Type { get; set; }

		[AsapEnum(Required = true)]
		public EventState State { get; set; }

		[AsapString(MinLength = 1, MaxLength = 255, Required = false)]
		public string EventString { get; set; }

		[AsapString(MinLength = 1, MaxLength = 255, Required = false)]
		public string EventText { get; set; }

		[AsapString(MinLength = 1, MaxLength = 255, Required = false)]
		public string LocationString { get; set; }

		[AsapString(MinLength = 1, MaxLength = 255, Required = false)]
		public string LocationText { get; set; }

		[AsapEnum(Required = false, SerializeAsNumber = true)]
		public EventPriority Priority { get; set; }

		[AsapNumber(Path = "Level", Min = 0, Max = 99, Default = 0)]
		public int Level { get; set; }

		[AsapString(MinLength = 1, MaxLength = 255, Required = false)]
		public string OriginDescription { get; set; }

		/// <summary>
		/// The only time here declared with a four-digit year and Utc = true.
		/// </summary>
		[AsapTime(Format = AsapTimeAttribute.TimeFormat.FourDigitYear, Utc = true)]
		public DateTime TimeOccurred { get; set; }

		[AsapSection]
		public RequestEventStatusSection RequestEventStatus { get; set; }

		#endregion

		/// <summary>
		/// Holds two optional flags, EventStateInfo and SupportClearState; an event without the
		/// section leaves RequestEventStatus null.
		/// </summary>
		public class RequestEventStatusSection
		{
			#region Public Properties

			[AsapFlag]
			public bool EventStateInfo { get; set; }

			[AsapFlag]
			public bool SupportClearState { get; set; }
			#endregion
		}

	}
}
