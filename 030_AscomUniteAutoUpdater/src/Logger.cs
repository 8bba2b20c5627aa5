using System;
using System.IO;
using System.Text;

namespace Ascom.Unite.AutoUpdater
{
    /// <summary>
    /// The AutoUpdater log, kept apart from <see cref="App"/> so the update logic runs without WPF.
    /// </summary>
    internal static class Logger
    {
        internal const string LogPath = @"c:\Ascom\Unite\Logs\AutoUpdate";
        internal static bool doLog;

        public static void Log(string messageFormat, params object[] args)
        {
            if (!doLog)
            {
                return; 
            }

            File.AppendAllText(Path.Combine(LogPath, $"{DateTime.Today:yyyy-MM-dd}.log"),
                $"{DateTime.Now:u} {string.Format(messageFormat, args)}{Environment.NewLine}", Encoding.Default);
        }
    }
}
