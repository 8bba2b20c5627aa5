/*
 * A history entry recording that an action ran in a view, with optional arguments and the local
 * time of creation.
 */
using System;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;


namespace Ascom.Unite.Assign.Common
{
    public class UserActionHistoryItem : HistoryItem
    {
        public UserActionHistoryItem(string viewName, string actionName, params object[] args)
            : base(DateTime.Now)
        {
            ViewName = viewName;
            ActionName = actionName;
            Args = args;
        }

        public string ViewName { get; }
        public string ActionName { get; }
        public object[] Args { get; }

        public override string ToString()
        {
			// View and action are always written, and null prints as empty. " with Args ..."
			// follows only when there are arguments.
			return Timestamp.ToString("HH:mm:ss") + ": " + ViewName + " do action " + ActionName + " "
                + (Args.Any() ? "with Args " + Args.ToString(a => a.ToString()) : "");
        }
	}
}
