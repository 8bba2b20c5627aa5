/*
 * Converts between DateTime values and colon-separated time text with a two- or four-digit year
 * and optional milliseconds. Parsing splits the text on colons and dots and builds a local-kind or
 * UTC-kind DateTime from the fields. Formatting first converts the value to local or universal
 * time, then writes the fields in the chosen layout.
 */
using System;

namespace Ascom.Unite.ServiceApplicationProtocol.Utils
{
    public static class AsapUtils
    {
        public enum UniteTimeFormat
        {
            TwoDigitYear,
            FourDigitYear,
            FourDigitYearWithMS
        }

        /// <summary>
        /// Accepts six fields, or seven when milliseconds follow; any other count returns
        /// DateTime.MinValue instead of throwing. A year field that is not exactly four characters
        /// long has 2000 added. A seventh field of 250 becomes 250 milliseconds. Non-numeric fields
        /// make Convert.ToInt32 throw, and out-of-range values make the DateTime constructor throw.
        /// The fields are marked Local and are not converted.
        /// </summary>
        public static DateTime ConvertFromUniteTime(string uniteTime)
        {
            var timeSplit = uniteTime.Split(new[] {':', '.'});
            if (timeSplit.Length == 6 || timeSplit.Length == 7)
            {
                var result = new DateTime(
                    timeSplit[0].Length == 4 ? Convert.ToInt32(timeSplit[0]) : Convert.ToInt32(timeSplit[0]) + 2000,
                    Convert.ToInt32(timeSplit[1]),
                    Convert.ToInt32(timeSplit[2]),
                    Convert.ToInt32(timeSplit[3]), Convert.ToInt32(timeSplit[4]), Convert.ToInt32(timeSplit[5]),
                    timeSplit.Length == 7 ? Convert.ToInt32(timeSplit[6]) : 0,
                    DateTimeKind.Local);

                return result;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Parses exactly as ConvertFromUniteTime does, but marks the result Utc.
        /// </summary>
        public static DateTime ConvertFromUniteTimeUtc(string uniteTime)
        {
            var timeSplit = uniteTime.Split(new[] { ':', '.' });
            if (timeSplit.Length == 6 || timeSplit.Length == 7)
            {
                var result = new DateTime(
                    timeSplit[0].Length == 4 ? Convert.ToInt32(timeSplit[0]) : Convert.ToInt32(timeSplit[0]) + 2000,
                    Convert.ToInt32(timeSplit[1]),
                    Convert.ToInt32(timeSplit[2]),
                    Convert.ToInt32(timeSplit[3]), Convert.ToInt32(timeSplit[4]), Convert.ToInt32(timeSplit[5]), 
                    timeSplit.Length == 7 ? Convert.ToInt32(timeSplit[6]) : 0,
                    DateTimeKind.Utc);

                return result;
            }

            return DateTime.MinValue;
        }
        /// <summary>
        /// ToLocalTime leaves Local values unchanged, converts Utc values and treats Unspecified
        /// ones as UTC. The milliseconds follow a colon, which the parsers accept as the seventh
        /// field. Unknown formats fall back to the two-digit year layout.
        /// </summary>
        public static string ConvertToUniteTime(DateTime dateTime, UniteTimeFormat format)
        {
            switch (format)
            {
                case UniteTimeFormat.FourDigitYear:
                    return dateTime.ToLocalTime().ToString(@"yyyy\:MM\:dd\:HH\:mm\:ss");
                case UniteTimeFormat.FourDigitYearWithMS:
                    return dateTime.ToLocalTime().ToString(@"yyyy\:MM\:dd\:HH\:mm\:ss\:fff");
                case UniteTimeFormat.TwoDigitYear:
                default:
                    return dateTime.ToLocalTime().ToString(@"yy\:MM\:dd\:HH\:mm\:ss");
            }
        }

        /// <summary>
        /// ToUniversalTime converts Local values, leaves Utc values unchanged and treats
        /// Unspecified ones as local.
        /// </summary>
        public static string ConvertToUniteTimeUtc(DateTime dateTime, UniteTimeFormat format)
        {
            switch (format)
            {
                case UniteTimeFormat.FourDigitYear:
                    return dateTime.ToUniversalTime().ToString(@"yyyy\:MM\:dd\:HH\:mm\:ss");
                case UniteTimeFormat.FourDigitYearWithMS:
                    return dateTime.ToUniversalTime().ToString(@"yyyy\:MM\:dd\:HH\:mm\:ss\:fff");
                case UniteTimeFormat.TwoDigitYear:
                default:
                    return dateTime.ToUniversalTime().ToString(@"yy\:MM\:dd\:HH\:mm\:ss");
            }
        }

    }
}
