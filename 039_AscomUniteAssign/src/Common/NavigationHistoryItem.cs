using System;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;


namespace Ascom.Unite.Assign.Common
{
    /// <summary>
    /// History record of a navigation of the shell, timestamped with local time when constructed.
    /// </summary>
    public class NavigationHistoryItem : HistoryItem
    {
        public NavigationHistoryItem(string target, params object[] args)
            : base(DateTime.Now)
        {
            Target = target;
            Args = args;
        }

        public string Target { get; }
        public object[] Args { get; }

        public override string ToString()
        {
            return Timestamp.ToString("HH:mm:ss") + ": Navigate to " + Target + " "
                + (Args.Any() ? "with Args " + Args.ToString(a => a?.ToString()) : "");
        }
    }
}
