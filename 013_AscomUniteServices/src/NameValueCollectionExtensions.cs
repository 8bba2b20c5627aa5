/*
 * Reads typed values from a NameValueCollection, such as app settings, with a fallback. Each
 * public method passes a parser to GetAppSetting. GetAppSetting returns defaultValue when the key
 * is missing or the parser rejects the text.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;

namespace Ascom.Unite.Services
{
    public static class NameValueCollectionExtensions
    {
        public static TimeSpan ParseTimeSpan(this NameValueCollection collection, string key, TimeSpan defaultValue)
        {
            return GetAppSetting(collection, key, TryParseInterval, defaultValue);
        }

        public static SourceLevels ParseSourceLevel(this NameValueCollection collection, string key, SourceLevels defaultValue)
        {
            return GetAppSetting(collection, key, TryParseSourceLevel, defaultValue);
        }

        public static string ParseString(this NameValueCollection collection, string key, string defaultValue)
        {
            return GetAppSetting(collection, key, TryParseString, defaultValue);
        }

        public static int ParseInt(this NameValueCollection collection, string key, int defaultValue)
        {
            return GetAppSetting(collection, key, int.TryParse, defaultValue);
        }

        /// <summary>
        /// Treats the text as a number of milliseconds in invariant culture. For example, "1500"
        /// gives 1.5 seconds and "2.5" gives 2.5 milliseconds.
        /// </summary>
        private static bool TryParseInterval(string input, out TimeSpan result)
        {
            double total;
            if (double.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out total))
            {
                result = TimeSpan.FromMilliseconds(total);
                return true;
            }

            // This result is never used, because GetAppSetting returns the default whenever
            // parsing fails.
            result = TimeSpan.MaxValue;
            return false;
        }

        /// <summary>
        /// Uses enum parsing, which is case-sensitive and accepts a member name, a comma-separated
        /// list of names, or a numeric string.
        /// </summary>
        private static bool TryParseSourceLevel(string input, out SourceLevels result)
        {
            return SourceLevels.TryParse(input, out result);
        }

        /// <summary>
        /// Always succeeds, so a key that is present with an empty value returns the empty string
        /// rather than the default.
        /// </summary>
        private static bool TryParseString(string input, out string result)
        {
            result = input;
            return true;
        }

        private delegate bool TryFunc<T>(string input, out T output);

        /// <summary>
        /// A missing key gives null and so the default. A key added more than once gives its values
        /// joined with commas, which for numbers usually fails to parse and falls back to the
        /// default.
        /// </summary>
        private static T GetAppSetting<T>(NameValueCollection appSettings, string key, TryFunc<T> tryParse, T defaultValue)
        {
            var value = appSettings[key];

            T result;
            if (value != null && tryParse(value, out result))
            {
                return result;
            }

            return defaultValue;
        }
    }
}
