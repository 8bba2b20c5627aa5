/*
 * Fetches the assignment roles that belong to the single assignment area of the current unit.
 * FetchAll first waits for the facade to finish loading. It then asks the area repository for that
 * unit's areas and asks the user assignment facade for the roles of that area.
 */
using AutoMapper;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Functional;
using Unit = System.ValueTuple;

namespace Ascom.Unite.Assign.Data
{
    public class AssignmentRoleAccessor : IModelAccessor<AssignmentRoleModel>
    {
        private readonly IUniteFacade facade;

        public AssignmentRoleAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(AssignmentRoleModel from, AssignmentRoleModel to)
        {
            Mapper.Map(from, to);
        }

        public virtual async Task<FetchDataResult<AssignmentRoleModel>> FetchAll(System.Action<DataAccessProgressEventArgs> progressHandler)
        {
            await facade.WaitUntilLoaded(nameof(AssignmentRoleAccessor)).ConfigureAwait(false);
            var areas = await facade.AssignmentAreas.GetAssignmentAreasByOrganizations(facade.CurrentUnit.Id);
            // Single requires exactly one area for the unit; zero or several areas throw
            // InvalidOperationException and the fetch fails.
            var assignmentArea = areas.Single();
            var roles = await UserAssignmentFacade.Instance.GetAssignmentRolesByAssignmentArea(assignmentArea.Id);
            return new FetchDataResult<AssignmentRoleModel>(roles);
        }

        public virtual object GetId(AssignmentRoleModel item)
        {
            return item.Id;
        }
    }
}
