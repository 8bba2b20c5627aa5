/*
 * Holds six fixed identifiers as static GUIDs and exposes each one in two forms: the Guid itself
 * and its string form. Each string property calls ToString() on every read instead of caching the
 * text. Nothing changes these private fields after they are initialised, so every read returns the
 * same value.
 */
using System;

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
	public static class ApplicationProperties
	{
	    /// <summary>
	    /// Only the getters below read these fields; the GUID literals must stay exactly as written
	    /// so that identifiers match wherever they are compared.
	    /// </summary>
	    private static Guid bootstrapperApplicationIdentifierGuid = new Guid("848439F5-B8FD-480E-90B1-F5B78DD5CCB2");
        private static Guid platformIdentifierGuid = new Guid("A9B9FC03-5150-4F27-86D0-2E1D1F51E554");
        private static Guid alarmAgentApplicationIdentifierGuid = new Guid("077C4263-484E-4CF8-A4A9-14DB0486347B");
        private static Guid eventViewApplicationIdentifierGuid = new Guid("D75C774C-DD62-47C5-8174-5802460BC87A");
        private static Guid sharedAssignApplicationIdentifierGuid = new Guid("1CBEDAA0-B624-49B6-838F-1531FA1235B2");
        private static Guid assignmentReportApplicationIdentifierGuid = new Guid("670E64A8-A7E4-4894-885A-BFFF96196E62");
        public static Guid BootstrapperApplicationIdentifierGuid => bootstrapperApplicationIdentifierGuid;
        /// <summary>
        /// Guid.ToString() uses the default "D" format: 32 lowercase hex digits in hyphenated
        /// groups, with no braces. Any comparison with this string must use the same format and
        /// letter case.
        /// </summary>
        public static string BootstrapperApplicationIdentifier => bootstrapperApplicationIdentifierGuid.ToString();

        public static Guid PlatformIdentifierGuid => platformIdentifierGuid;
        public static string PlatformIdentifier => platformIdentifierGuid.ToString();

        public static Guid AlarmAgentApplicationIdentifierGuid => alarmAgentApplicationIdentifierGuid;
        public static string AlarmAgentApplicationIdentifier => alarmAgentApplicationIdentifierGuid.ToString();
        
        public static Guid EventViewApplicationIdentifierGuid => eventViewApplicationIdentifierGuid;
        public static string EventViewApplicationIdentifier => eventViewApplicationIdentifierGuid.ToString();
        
        public static Guid SharedAssignApplicationIdentifierGuid => sharedAssignApplicationIdentifierGuid;
        public static string SharedAssignApplicationIdentifier => sharedAssignApplicationIdentifierGuid.ToString();

        public static Guid AssignmentReportApplicationIdentifierGuid => assignmentReportApplicationIdentifierGuid;
        public static string AssignmentReportApplicationIdentifier => assignmentReportApplicationIdentifierGuid.ToString();
    }
}
