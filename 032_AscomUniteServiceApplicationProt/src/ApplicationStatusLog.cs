/*
 * Describes an application status log entry: who logged it (name, address, host, package), when,
 * how severe, a code and text. An optional AppSpec section holds application-specific type, code,
 * text, data and info strings. AppAddr, Level, Code and Text are marked Required. The rest are
 * optional and bounded by the lengths or ranges in their attributes.
 */
using System;
namespace Ascom.Unite.ServiceApplicationProtocol
{
	[AsapClass(Name = "applicationStatusLog")]
	public class ApplicationStatusLog : Usp
	{
		#region Public Enums

		public enum Levels
		{
			Ok = 0,
			Information = 1,
			Warning = 2,
			Error = 3,
			Critical = 4,
			/// <summary>
			/// NotSet is 5, above Critical, so the severity order 0 to 4 stays contiguous. It is
			/// flagged as both the default and the undefined member.
			/// </summary>
			[AsapEnumMember(IsDefault = true, IsUndefined = true)]
			NotSet = 5
		}
		#endregion

		#region Public Properties

		[AsapString(Path = "AppName", MinLength = 1, MaxLength = 50)]
		public string AppName { get; set; }

		[AsapString(Path = "AppAddr", MinLength = 1, MaxLength = 255, Required = true)]
		public string AppAddress { get; set; }

		[AsapString(Path = "HostName", MinLength = 1, MaxLength = 50)]
		public string HostName { get; set; }

		[AsapString(Path = "PackageName", MinLength = 1, MaxLength = 100)]
		public string PackageName { get; set; }

		/// <summary>
		/// Unlike the other time fields here, Utc is set to false, so the log time is declared as
		/// local time with a two-digit year.
		/// </summary>
		[AsapTime(Path = "Time", Format = AsapTimeAttribute.TimeFormat.TwoDigitYear, Utc = false)]
		public DateTime LogTime { get; set; }

		[AsapEnum(Path = "Level", SerializeAsNumber = true, Required = true)]
		public Levels Level { get; set; }

		[AsapNumber(Path = "Code", Min = 0, Max = 999, Required = true)]
		public int Code { get; set; }

		[AsapString(Path = "Text", MinLength = 1, MaxLength = 255, Required = true)]
		public string Text { get; set; }

		[AsapFlag(Path = "Persistent")]
		public bool Persistent { get; set; }

		[AsapSection(Path = "AppSpec")]
		public AppSpecSection AppSpec { get; set; }
		#endregion

		/// <summary>
		/// Nested section type; its five properties are each declared optional.
		/// </summary>
		public class AppSpecSection
		{
			#region Public Properties

			[AsapNumber(Path = "Type", Min = 0, Max = 999, Format = AsapNumberAttribute.NumberFormat.Dec)]
			public int Type { get; set; }

			[AsapString(Path = "Code", MinLength = 1, MaxLength = 32)]
			public string Code { get; set; }

			[AsapString(Path = "Text", MinLength = 1, MaxLength = 255)]
			public string Text { get; set; }

			[AsapString(Path = "Data", MinLength = 1, MaxLength = 255)]
			public string Data { get; set; }

			[AsapString(Path = "Info", MinLength = 1, MaxLength = 255)]
			public string Info { get; set; }
			#endregion
		}

	}
}
