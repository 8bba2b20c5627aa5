/*
 * Event argument types for data access. One carries a kind, a message and an optional exception;
 * the other reports fetch progress counts.
 */
using System;

namespace Ascom.Unite.Assign.Data
{
    public class DataAccessEventArgs : EventArgs
    {
        public DataAccessEventArgs(DataAccessEventKind kind, string message, Exception e = null)
        {
            AccessEventKind = kind;
            Message = message;
            InnerException = e;
        }

        public DataAccessEventKind AccessEventKind { get; }
        public string Message { get; }
        public Exception InnerException { get; }

        public override string
            ToString() => $"{Message}, Kind: {AccessEventKind}";
    }

    public class DataAccessProgressEventArgs : EventArgs
    {
        /// <summary>
        /// The arguments arrive as last batch, so far and total, and are stored under the fuller
        /// property names.
        /// </summary>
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
        /// The percentage uses integer division with a zero-total guard: 45 fetched of 120 gives
        /// 4500 / 120 = 37%, and a Total of 0 prints 0%.
        /// </summary>
        public override string
            ToString() => $"{NumberFetchedSinceLastNotification} items in last batch ({TotalNumberFetched}/{Total} = {(Total == 0 ? 0 : TotalNumberFetched * 100 / Total)}%)";
    }
}
