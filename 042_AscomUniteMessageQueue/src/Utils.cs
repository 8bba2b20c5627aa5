/*
 * Builds names for generated queues: the base name, or a fixed fallback when it is null, empty or
 * "undefined", followed by a dot and a short random GUID.
 */
using System;

namespace Ascom.Unite.MessageQueue
{
    public static class Utils
    {
        public static string GetUniqueName(string baseName)
        {
            var gotName = baseName;
            if (string.IsNullOrEmpty(baseName) ||
                baseName.Equals("undefined", StringComparison.InvariantCultureIgnoreCase))
            {
                gotName = "ascom.gen";
            }

            return gotName + "." + GetShortGuid();
        }
        public static string GetShortGuid()
        {
            // The 16 GUID bytes encode to 24 Base64 characters ending in "==". The first 22 are
            // kept, with "/" and "+" replaced by "_" and "-".
            return Convert.ToBase64String(

                    Guid.NewGuid()

                        .ToByteArray())

                    .Replace("/", "_")

                    .Replace("+", "-")

                    .Substring(0, 22);
        }
    }
}
