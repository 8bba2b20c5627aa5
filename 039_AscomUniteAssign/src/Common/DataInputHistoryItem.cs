/*
 * A history entry for one field edit in a view. It keeps the old and new values of any type,
 * stamped with the local time.
 */
using System;


namespace Ascom.Unite.Assign.Common
{
    public class DataInputHistoryItem<T> : HistoryItem
    {
	    public DataInputHistoryItem(string viewName, string fieldName, T oldValue, T newValue)
            : base(DateTime.Now)
        {
            ViewName = viewName;
			FieldName = fieldName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string ViewName { get; }
		public string FieldName { get; }
        public T OldValue { get; }
        public T NewValue { get; }

        public override string ToString()
        {
			// For example, view Shift, field Start, 8 to 9 gives "Field Start = '8' --> '9'". A
			// null value prints as ''.
			return $"{Timestamp.ToString("HH:mm:ss")}: Edited view {ViewName}, Field {FieldName} = '{OldValue}' --> '{NewValue}'";
        }
    }
}
