using System;
using System.Diagnostics;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.UtilityLibrary
{
    public enum EventIds
    {
        None = 0
    }

    /// <summary>
    /// Writes errors to the Windows Application event log.
    /// </summary>
    public static class EventLogSupport
    {
        public static void Write(EventLogEntryType entryType, EventIds eventId, string title, Exception exception)
        {
            // Logging must never throw into the caller (no event log, or no right to create the source).
            try
            {
                EventLog.WriteEntry(AppDomain.CurrentDomain.FriendlyName, title + Environment.NewLine + exception.GetAllMessages(), entryType, (int)eventId);
            }
            catch (Exception)
            {
            }
        }
    }
}
