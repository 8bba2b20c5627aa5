using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// This class provides data access for <see cref="EventKindModel"/> objects.
    /// </summary>
    public class EventKindAccessor : IModelAccessor<EventKindModel>
    {
        /// <summary>
        /// Kept from the constructor but not read by any member shown.
        /// </summary>
        private IUniteFacade facade;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventKindAccessor"/> class.
        /// </summary>
        /// <param name="facade">The application's facade</param>
        public EventKindAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        /// <summary>
        /// Copies the content of one object to another object
        /// </summary>
        /// <param name="from">The object to copy from</param>
        /// <param name="to">The object to copy to</param>
        public virtual void Copy(EventKindModel from, EventKindModel to)
        {
            //copy basic properties
            AutoMapper.Mapper.Map<EventKindModel, EventKindModel>(from, to);
        }

        /// <summary>
        /// Fetch all Event Kinds from the database.
        /// </summary>
        /// <param name="progressHandler">An action delegate, taking a <see cref="DataAccessProgressEventArgs"/> object, to indicate progress.</param>
        /// <returns>A task of <see cref="FetchDataResult{EventKindModel}" />.</returns>
        public virtual async Task<FetchDataResult<EventKindModel>> FetchAll(System.Action<DataAccessProgressEventArgs> progressHandler)
        {
            // download the list of event kind items
            return new FetchDataResult<EventKindModel>(await AlarmManagementFacade.Instance.GetEventKinds());
        }

        /// <summary>
        /// Gets the <paramref name="item"/>'s identifier.
        /// </summary>
        /// <param name="item">The event kind from where the identifier is to be taken</param>
        /// <returns>
        /// The value of <paramref name="item"/>'s identifier.
        /// </returns>
        public virtual object GetId(EventKindModel item)
        {
            // The Guid is returned boxed; repository lookups must pass a Guid to match it.
            return item.Id;
        }
    }
}
