/*
 * Maps each ModuleStateKind to a relative WPF pack-style Uri of a state image and returns it
 * through Get. The six mapped states are fixed in a static dictionary that is built once, and Get
 * only reads it.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Converter for a module to an image
    /// </summary>
    public class ModuleStateImageUri
    {
        /// <summary>
        /// Used to retrieve the Uri for an image.
        /// </summary>
        public static Uri Get(ModuleStateKind state)
        {
            // A state with no entry returns null instead of the KeyNotFoundException the indexer
            // would throw, so callers must allow for a missing image.
            if (!UriMap.ContainsKey(state))
            {
                return null;
            }

            return UriMap[state];
        }

        /// <summary>
        /// Holds the mapping from state to uri 
        /// </summary>
        private static readonly Dictionary<ModuleStateKind, Uri> UriMap = new Dictionary<ModuleStateKind, Uri>
        {
            { ModuleStateKind.Faulted, new Uri("/Ascom.Unite.Presentation.WPF;component/Images/ModuleStateFaulted.png", UriKind.Relative) },
            { ModuleStateKind.Offline, new Uri("/Ascom.Unite.Presentation.WPF;component/Images/ModuleStateOffline.png", UriKind.Relative) },
            { ModuleStateKind.Operating, new Uri("/Ascom.Unite.Presentation.WPF;component/Images/ModuleStateOperating.png", UriKind.Relative) },
            { ModuleStateKind.Querying, new Uri("/Ascom.Unite.Presentation.WPF;component/Images/ModuleStateQuerying.png", UriKind.Relative) },
            { ModuleStateKind.Synchronizing, new Uri("/Ascom.Unite.Presentation.WPF;component/Images/ModuleStateSynchronizing.png", UriKind.Relative) },
            { ModuleStateKind.SyncRequired, new Uri("/Ascom.Unite.Presentation.WPF;component/Images/ModuleStateSyncRequired.png", UriKind.Relative) }
        };
    }
}
