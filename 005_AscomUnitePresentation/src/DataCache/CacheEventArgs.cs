/*
 * Carries the payloads of three cache notifications. One is a refresh diff split into added,
 * updated and deleted items, tagged with the id of whoever caused it. One is a data-access message
 * with an optional exception, and one is a fetch-progress count for a named task. Each object is
 * filled in its constructor and then only read.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.DataCache
{
    public class CacheRefreshEventArgs<T>
    {
        private readonly List<T> added = new List<T>();

        private readonly List<T> updated = new List<T>();

        private readonly List<T> deleted = new List<T>();

        /// <summary>
        /// Copies each sequence into a private list, so later changes to the caller's collections
        /// do not show through the read-only views. A null argument makes AddRange throw
        /// ArgumentNullException.
        /// </summary>
        public CacheRefreshEventArgs(string originatorId, IEnumerable<T> added, IEnumerable<T> updated, IEnumerable<T> deleted)
        {
            this.added.AddRange(added);
            this.updated.AddRange(updated);
            this.deleted.AddRange(deleted);
            this.OriginatorId = originatorId;
        }

        public string OriginatorId { get; }

        public IReadOnlyList<T> Added => added;

        public IReadOnlyList<T> Updated => updated;

        public IReadOnlyList<T> Deleted => deleted;
    }

    public class DataAccessEventArgs : EventArgs
    {
        public DataAccessEventArgs(DataAccessEventKind kind, string message, Exception e=null)
        {
            AccessEventKind = kind;
            Message = message;
            InnerException = e;
        }

        public DataAccessEventKind AccessEventKind { get; }

        public string Message { get; }

        public Exception InnerException { get; }

        public override string ToString() => $"{Message}, Kind: {AccessEventKind}";
    }

    public class DataAccessProgressEventArgs : EventArgs
    {
        public DataAccessProgressEventArgs(string task, int lastBatch, int sofar, int total)
        {
            Total = total;
            TotalNumberFetched = sofar;
            NumberFetchedSinceLastNotification = lastBatch;
            Task = task;
        }

        public int Total { get; }

        public int TotalNumberFetched { get; }

        public int NumberFetchedSinceLastNotification { get; private set; }

        public string Task { get; private set; }

        /// <summary>
        /// The percentage is computed in long so TotalNumberFetched * 100 cannot overflow int, and
        /// integer division truncates it: 7 of 30 gives 700 / 30 = 23%. A zero Total prints 0%
        /// instead of dividing by zero.
        /// </summary>
        public override string ToString() => $"{NumberFetchedSinceLastNotification} items in last batch ({TotalNumberFetched} / {Total} = {(Total == 0 ? 0 : TotalNumberFetched * 100L / Total)}%)";
    }
}
