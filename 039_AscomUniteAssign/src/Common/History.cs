/*
 * Records session events as typed history items in one shared list. Each public method wraps its
 * arguments in the matching item type and hands it to the private Add. A lock guards both the
 * appends and the snapshots, and subscribers are notified after each append.
 */
using System;
using System.Collections.Generic;
using Ascom.Unite.Assign.Data;


namespace Ascom.Unite.Assign.Common
{
    /// <summary>
    /// The session history shown in the system status window: navigation, actions, inputs,
    /// exceptions and data access, in the order they happened.
    /// </summary>
    public class History
    {
        private readonly List<HistoryItem> items = new List<HistoryItem>();

        public event EventHandler<HistoryItem> Added;

        public void AddNavigation(string target, params object[] args)
        {
            Add(new NavigationHistoryItem(target, args));
        }

        public void AddAction(string viewName, string actionName, params object[] args)
        {
            Add(new UserActionHistoryItem(viewName, actionName, args));
        }

        public void AddInput<T>(string viewName, string fieldName, T oldValue, T newValue)
        {
            Add(new DataInputHistoryItem<T>(viewName, fieldName, oldValue, newValue));
        }

        /// <summary>
        /// Because args follows the optional parameters, callers must supply viewName and
        /// actionName positionally before passing any args.
        /// </summary>
        public void AddException(Exception exception, string viewName = null, string actionName = null, params object[] args)
        {
            Add(new ExceptionHistoryItem(exception, viewName, actionName, args));
        }

        public void AddDataAccess(DataAccessEventKind accessKind, string message)
        {
            Add(new DataAccessHistoryItem(accessKind, message));
        }

        public IReadOnlyList<HistoryItem> GetAll()
        {
            lock (items)
            {
                // Returns a copy, so callers can enumerate it while other threads keep adding.
                return items.ToArray();
            }
        }

        private void Add(HistoryItem item)
        {
            lock (items)
            {
                items.Add(item);
            }

            // Raised after the lock is released, so slow handlers don't block other threads that
            // are adding or reading.
            Added?.Invoke(this, item);
        }
    }
}
