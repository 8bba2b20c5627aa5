using System.Globalization;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    /// <summary>
    /// Formats integers with the invariant culture, so output does not depend on the thread
    /// culture.
    /// </summary>
    public static class IntegerExtenstions
    {
        public static string ToStringInvariant(this short value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToStringInvariant(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToStringInvariant(this long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the virtual CallId used for direct calling a user. Only for use by SIP Redirect Server.
        /// </summary>
        public static string ToVirtualCallId(this int userId)
        {
            // The id is appended without padding. Example: userId 42 gives "0000000042".
            return "00000000" + userId;
        }

        /// <summary>
        /// Returns the virtual CallId used for direct calling a group. Only for use by SIP Redirect Server.
        /// </summary>
        public static string ToVirtualGroupCallId(this int groupId)
        {
            // Same prefix length as ToVirtualCallId with a different final digit; groupId 42 gives
            // "0000000142".
            return "00000001" + groupId;
        }
    }
}
