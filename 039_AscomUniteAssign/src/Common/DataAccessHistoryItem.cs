/*
 * A history entry for a data access event. It records the kind, the message and the local time of
 * creation.
 */
using System;
using Ascom.Unite.Assign.Data;


namespace Ascom.Unite.Assign.Common
{
    public class DataAccessHistoryItem : HistoryItem
    {
	    public DataAccessHistoryItem(DataAccessEventKind accessKind, string message)
            : base(DateTime.Now)
        {
            AccessKind = accessKind;
            Message = message;
        }

		public DataAccessEventKind AccessKind { get; }
        public string Message { get; }

        public override string ToString()
        {
            // Renders as "HH:mm:ss: kind: message" using a 24-hour clock, for example "14:05:09:
            // ...".
            return $"{Timestamp.ToString("HH:mm:ss")}: {AccessKind}: {Message}";
        }
    }
}
