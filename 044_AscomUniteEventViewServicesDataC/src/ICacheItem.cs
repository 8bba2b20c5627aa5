using System;
using System.Collections.Generic;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Entries are keyed by USP, integration, location and source; UspSeqNo decides which of two
    /// entries for the same USP is newer.
    /// </summary>
    public interface ICacheItem
    {
        int USPId { get; }
        int IntegrationId { get; }
        int LocationId { get; }
        /// <summary>
        /// A Guid identifies the source, so an empty Guid is a possible value that implementers
        /// have to handle.
        /// </summary>
        Guid SourceId { get; }

        /// <summary>
        /// Used as a version number to prevent incoming older USPs (Redpoint Scheduler restart for example) from overwriting the last USP
        /// that we received from Integration.
        /// </summary>
        uint UspSeqNo { get; }

        /// <summary>
        /// Used by the resynch logic in Supervision for detecting if the cache has devices/recipients that require resynch
        /// </summary>
        IEnumerable<string> RelatedDevices { get; }
    }
}
