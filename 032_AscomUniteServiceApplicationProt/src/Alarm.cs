/*
 * Describes an alarm payload whose properties each map, through an attribute, to a named field
 * with its numeric range, text length, time format or flag. Type and ResetType start at -1. That
 * is below their Min of 0 and matches the attribute Default, so an untouched value can be told
 * apart from a real one.
 */
using System;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name="alarm")]
	public class Alarm:Usp
	{
		#region Public Fields

		public const int TypeNotSet = -1;
		public const int SubTypeNotSet = 0;
		public const int ResetTypeNotSet = -1;

		#endregion

		#region Public Properties

        [AsapNumber(Path = "Type", Min = 0, Max = 999, Default = -1)]
        public int Type { get; set; } = TypeNotSet;

        [AsapNumber(Path = "ResetType", Min = 0, Max = 999, Default = -1)]
        public int ResetType { get; set; } = ResetTypeNotSet;

        /// <summary>
        /// SubType starts at 0 (SubTypeNotSet), one below its Min of 1. This matches the attribute
        /// Default of 0.
        /// </summary>
        [AsapNumber(Path = "SubType", Min = 1, Max = 999, Default = 0)]
        public int SubType { get; set; }

        [AsapString(Path = "Data", MinLength = 1, MaxLength = 50)]
        public string Data { get; set; }
       
        [AsapString(Path = "Description", MinLength = 1, MaxLength = 160)]
        public string Description { get; set; }

        [AsapTime(Path = "Time", Format = AsapTimeAttribute.TimeFormat.TwoDigitYear)]
        public DateTime AlarmTime { get; set; } = DateTime.MinValue;    

        [AsapFlag(Path = "ConfirmReq")]
        public bool ConfirmationRequest { get; set; }

        [AsapAttached]
        public LocationInfo LocationInfo { get; set; }
		#endregion
	}
}
