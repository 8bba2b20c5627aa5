/*
 * Writes log entries to the "UniteLogger" trace source, or to a trace source named by the caller.
 * Each entry is formatted with its title, category and message text. Long messages are cut into
 * chunks so that each traced event stays within Limit characters after subtracting the title
 * length. The exception overloads first turn the exception into text, then use the same chunked
 * writer. Any exception a listener throws is swallowed, per chunk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services
{
    public static class LoggerSupport
    {
        private static readonly TraceSource TraceSource = new TraceSource("UniteLogger");
        /// <summary>
        /// Upper bound for a chunk plus its title. Each chunk gets Limit minus the title length
        /// characters.
        /// </summary>
        private const int Limit = 0x7C5F;

        public static string CategoryGeneral => "General";

        public static string CategoryTrace => "Trace";

        public static int EventId => 100;

        public static void Write(TraceEventType eventType, EventIds eventIds, string title, Exception exception, bool includeStackTrace)
        {
            // The optional stack trace comes from new StackTrace(true), which is the logging
            // call's own stack, not the exception's.
            var messages = includeStackTrace
                ? string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", exception.GetAllMessages(), Environment.NewLine + Environment.NewLine, new StackTrace(true))
                : exception.GetAllMessages();
            // Appends the exception's full ToString after the message text, so inner exceptions
            // and the exception's stack trace appear as well.
            messages = messages + Environment.NewLine + Environment.NewLine + exception?.ToString();
            Write(eventType, eventIds, CategoryGeneral, title, messages);
        }

        public static void Write(TraceEventType eventType, EventIds eventIds, string title, Exception exception)
        {
            Write(eventType, eventIds, title, exception, false);
        }

        public static void Write(TraceEventType eventType, EventIds eventIds, string title, string message)
        {
            Write(eventType, eventIds, CategoryGeneral, title, message);
        }

        public static void Write(TraceEventType eventType, EventIds eventIds, string category, string title, string message)
        {
            // An empty message yields no chunks, so nothing is traced.
            SplitByLength(message, Limit - title.Length).ForEach(m =>
            {
                // A failing listener is ignored, and the remaining chunks are still written.
                try
                {
                    // Format arguments: {0} category, {1} title, {2} chunk text, {3} newline.
                    TraceSource.TraceEvent(eventType, (int)eventIds, "Title: {1}{3}Category: {0}{3}Message: {3}{2}", category, title, m, Environment.NewLine);
                }
                catch
                {
                }
            });
        }
        public static void Write(string eventSource, TraceEventType eventType, EventIds eventIds, string category, string title, string message)
        {
            // Creates a new TraceSource on each call; it takes its listeners and switch from
            // configuration by name.
            var traceSource = new TraceSource(eventSource);
            SplitByLength(message, Limit - title.Length).ForEach(m =>
                {
                    try
                    {
                        traceSource.TraceEvent(eventType, (int)eventIds, "Title: {1}{3}Category: {0}{3}Message: {3}{2}", category, title, m, Environment.NewLine);
                    }
                    catch
                    {
                    }
                });
        }

        /// <summary>
        /// Yields consecutive substrings of at most size characters. For example, a 10-character
        /// string with size 4 gives pieces of 4, 4 and 2 characters.
        /// </summary>
        private static IEnumerable<string> SplitByLength(string str, int size)
        {
            for (var i = 0; i < str.Length; i += size)
                yield return str.Substring(i, Math.Min(size, str.Length - i));
        }
    }
}
