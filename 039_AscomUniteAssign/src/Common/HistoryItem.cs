using System;


namespace Ascom.Unite.Assign.Common
{
    /// <summary>
    /// One entry of the session history.
    /// </summary>
    public abstract class HistoryItem
    {
        protected HistoryItem(DateTime timestamp)
        {
            Timestamp = timestamp;
        }

        public DateTime Timestamp { get; }
    }
}
