/*
 * Reads app settings as typed values, converting the text with the type's TypeDescriptor converter
 * in the invariant culture. For example, "1.5" read as double gives 1.5 whatever the thread
 * culture is. Get throws for a missing or blank value, and the two GetSafe overloads return a
 * fallback instead. Text that the converter cannot parse throws in all three methods.
 */
using System;
using System.Configuration;

namespace Ascom.Unite.UtilityLibrary.DotNet.Extensions
{
    /// <summary>
    /// Carries the key of the setting that was missing or blank, so callers can report which one.
    /// </summary>
    public class AppSettingNotFoundException : Exception
    {
        public AppSettingNotFoundException(string key)
        {
            Key = key;
        }

        public string Key { get; set; }
    }

    public static class AppSettings
    {
        public static T Get<T>(string key)
        {
            var resultString = ConfigurationManager.AppSettings[key];
            // Whitespace-only values count as missing, the same as absent keys.
            if (string.IsNullOrWhiteSpace(resultString))
            {
                throw new AppSettingNotFoundException(key);
            }

            // Example: Get<int>("Port") with value "8080" returns 8080, while "abc" makes the
            // converter throw.
            return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(resultString);
        }

        public static T GetSafe<T>(string key)
        {
            var resultString = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrWhiteSpace(resultString))
            {
                // Handles also reference types (non nullable types) where default value is nothing
                return default(T);
            }

            return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(resultString);
        }

        /// <summary>
        /// The fallback is used only for missing or blank values. Unparsable text still throws.
        /// </summary>
        public static T GetSafe<T>(string key, T defaultValue)
        {
            var resultString = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrWhiteSpace(resultString))
            {
                return defaultValue;
            }

            return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(resultString);
        }
    }
}
