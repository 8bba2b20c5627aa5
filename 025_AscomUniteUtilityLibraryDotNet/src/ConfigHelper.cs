/*
 * Copies environment variables into the running process's configuration. Variables named with the
 * caller's prefix plus APPSETTING_ overwrite app settings, and those named with the prefix plus
 * CONNECTIONSTRING_ replace connection strings. OverrideAppConfigFromEnv filters and sorts the
 * variables, writes app settings directly, and passes connection strings to
 * ForceModifyConnectionString. That method uses reflection to clear the element's read-only flag
 * around the assignment. Only the in-memory ConfigurationManager values change, because nothing is
 * saved back to a file.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Ascom.Unite.UtilityLibrary.DotNet
{
    /// <summary>
    /// Can be used to overwrite the app. or web. config appsettings and connectionstrings with
    /// environment variable values. If they are prefixed by `APPSETTING_` or `CONNECTIONSTRING_`
    /// respectively - as well as a customizable prefix on a per call basis.
    /// </summary>
    public static class ConfigHelper
    {
        private const string AppSettingPrefix = "APPSETTING_";
        private const string ConnectionStringPrefix = "CONNECTIONSTRING_";

        /// <summary>
        /// Example: prefix "SVC" becomes "SVC_", so variable SVC_APPSETTING_Timeout sets app
        /// setting "Timeout" and SVC_CONNECTIONSTRING_Main replaces connection string "Main".
        /// </summary>
        public static void OverrideAppConfigFromEnv(string prefix)
        {
            if (string.IsNullOrEmpty(prefix))
            {
                throw new ArgumentException("prefix is required", nameof(prefix));
            }

            // Appending the separator lets callers pass "SVC" or "SVC_" with the same result.
            if (!prefix.EndsWith("_"))
            {
                prefix = prefix + "_";
            }

            var appSettingKeyPrefix = prefix + AppSettingPrefix;
            var connectionStringPrefix = prefix + ConnectionStringPrefix;

            var envs = Environment.GetEnvironmentVariables().Cast<System.Collections.DictionaryEntry>();
            // Only entries whose key and value are both strings are kept. Sorting by key makes the
            // processing order, and the console output, repeatable.
            var validEnvs = envs.Where(e => (e.Key is string && e.Value is string))
                .ToDictionary(e => e.Key as string, e => e.Value as string).Where(e => e.Key.StartsWith( prefix))
                .OrderBy(e => e.Key).ToList();

            foreach (var e in validEnvs)
            {
                // The two prefixes differ right after the caller's prefix, so a variable matches
                // at most one branch. Variables with the caller's prefix but neither suffix are
                // ignored.
                if (e.Key.StartsWith(appSettingKeyPrefix))
                {
                    var baseKey = e.Key.Substring(appSettingKeyPrefix.Length);
                    // This only changes the in-memory app settings collection and does not touch
                    // the config file.
                    ConfigurationManager.AppSettings[baseKey] = e.Value;
                    Console.WriteLine("Change " + baseKey);
                }

                if (e.Key.StartsWith(connectionStringPrefix))
                {
                    var baseKey = e.Key.Substring(connectionStringPrefix.Length);
                    ForceModifyConnectionString(baseKey, e.Value);
                    Console.WriteLine(string.Format("Set Connection String {0}", baseKey));
                }
            }
        }

        /// <summary>
        /// Looks up the existing named ConnectionStringSettings and sets its value, even though
        /// configuration elements loaded from file are read-only.
        /// </summary>
        private static void ForceModifyConnectionString(string connectionStringName, string newConnectionStringValue)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connectionStringName];

            // Either of two private field names on ConfigurationElement is accepted, and the first
            // match is used. If neither exists, the exception below is thrown.
            FieldInfo fi = typeof(ConfigurationElement).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.Name.Equals("_readOnly") || f.Name.Equals("_bReadOnly")).FirstOrDefault();

            if (fi == null)
            {
                throw new Exception("Could not override the connection string! readonly field not found.");
            }

            // The flag is cleared only for the assignment and then set again, so the element stays
            // read-only for all other code.
            fi.SetValue(settings, false);
            settings.ConnectionString = newConnectionStringValue;
            fi.SetValue(settings, true);
        }
    }
}
