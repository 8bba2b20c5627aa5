/*
 * Reloads the whole set of assignment roles when a role is added, deleted or updated elsewhere.
 * All three topics route to one handler. That handler ignores this session's own notifications,
 * calls that arrive before loading and the case where there is no current unit.
 */
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Assign.Data
{
    public class AssignmentRoleRepository : Repository<AssignmentRoleModel>
    {
        public AssignmentRoleRepository(IUniteFacade facade, IModelAccessor<AssignmentRoleModel> accessor) : base(
            facade, accessor)
        {
        }

        public AssignmentRoleRepository(IUniteFacade facade) : base(facade, new AssignmentRoleAccessor(facade))
        {
        }

        public async Task<AssignmentRoleModel> GetAssignmentRole(int id)
        {
            return await Find(id);
        }

        private bool isInitialized;

        public override void Initialize()
        {
            base.Initialize();
            // The guard prevents duplicate subscriptions when Initialize is called again;
            // base.Initialize still runs each time.
            if (isInitialized) return;

            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleAdded AE900189-461E-4813-AB98-358D0BA4BD2E", Refresh);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleDeleted E8BE570B-5575-4D8E-A4A1-3BC70B0E4B0F", Refresh);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleUpdated A776C6EB-40E9-4A63-9CF8-69804AF68BC9", Refresh);

            isInitialized = true;
        }

        private async void Refresh(NotificationData obj)
        {
            if (ClaimsIdentitySessionManager.Current.OriginatorId == obj.OriginatorId || IsLoaded == false || UniteFacade.CurrentUnit == null) return;
            var notification = AssignmentRoleNotification.Parse(obj);
            var areas = await UniteFacade.AssignmentAreas.GetAssignmentAreasByOrganizations(UniteFacade.CurrentUnit.Id).ConfigureAwait(false);
            // SingleOrDefault yields null when the unit has no area, which the null-conditional
            // below tolerates; more than one area still throws.
            var area = areas.SingleOrDefault();
            if (notification.AssignmentAreaId == area?.Id)
            {
                // The parameterless base Refresh reloads all roles, and it runs only when the
                // notification concerns the area this repository serves.
                await Refresh().ConfigureAwait(false);
            }
        }
    }
}
