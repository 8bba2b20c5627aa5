namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes this module's log entries, by category, to the trace listeners of the application.
    /// </summary>
    internal static class Logger
    {
        public static LogCategory FacadeCategory { get; } = new LogCategory("Facade");

        internal sealed class LogCategory
        {
            private readonly string name;

            public LogCategory(string name)
            {
                this.name = name;
            }

            public void Error(Exception exception, string message)
            {
                Trace.TraceError("{0}: {1} {2}", name, message, exception);
            }
        }
    }
}
