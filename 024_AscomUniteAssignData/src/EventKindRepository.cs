/*
 * Caches event kinds, loaded by default through EventKindAccessor from AlarmManagementFacade, and
 * adds a lookup by Guid id. It subscribes to no notifications of its own.
 */
using System;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// Data Repository for <see cref="EventKindModel" />'s.
    /// </summary>
    public class EventKindRepository : Repository<EventKindModel>
    {
        #region Constructor

        /// <summary>Create a new instance.</summary>
        public EventKindRepository(IUniteFacade facade, IModelAccessor<EventKindModel> accessor)
            : base(facade, accessor)
        {
        }

        /// <summary>Create a new instance.</summary>
        public EventKindRepository(IUniteFacade facade)
            : base(facade, new EventKindAccessor(facade))
        {
        }

        #endregion

        #region public Methods

        public async Task<EventKindModel> GetEventKind(Guid id)
        {
            // The Guid key is passed as is to Find.
            return await this.Find(id);
        }

        #endregion
    }
}
