/*
 * A user-action history entry that also holds an exception. Its text names the exception and adds
 * view, action and arguments only when they are present.
 */
using System;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;


namespace Ascom.Unite.Assign.Common
{
    public class ExceptionHistoryItem : UserActionHistoryItem
    {
        public ExceptionHistoryItem(Exception exception, string viewName = null, string actionName = null, params object[] args)
            : base(viewName, actionName, args)
        {
            InnerException = exception;
        }

		public Exception InnerException { get; }
		
		public override string ToString()
        {
            // With a null exception, both the type and the message print as empty text.
            var build = new System.Text.StringBuilder($"{Timestamp.ToString("HH:mm:ss")}: Exception {InnerException?.GetType()} message '{InnerException?.Message}'");
            // View, action and arguments are each appended only when present, unlike the base
            // class, which always writes view and action.
            if (!ViewName.IsNullOrEmpty())
            {
                build.Append(" on view " + ViewName);
            }
            if (!ActionName.IsNullOrEmpty())
            {
                build.Append(" in action " + ActionName);
            }
            if (Args.Any())
            {
                build.Append(" with Args " + Args.ToString(a => a.ToString()));
            }
            return build.ToString();
        }
    }
}
