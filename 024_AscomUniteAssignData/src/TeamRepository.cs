/*
 * Wraps the generic Repository base for teams and uses TeamAccessor unless another accessor is
 * injected. GetTeam goes through the base Find. GetTeamsByAssignmentArea loads the full list
 * through GetAll and filters it in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

using Ascom.Unite.Services.DataContracts.Notification;

using Ascom.Unite.Assign.Data.Repositories;

using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Comparers;

using WorkShiftNotification = Ascom.Unite.Services.DataContracts.Notification.WorkShiftNotification;

namespace Ascom.Unite.Assign.Data
{
    public class TeamRepository : Repository<TeamModel>
    {
        private bool isInitialized = false;
        
        public TeamRepository(IUniteFacade facade, IModelAccessor<TeamModel> accessor)
          : base(facade, accessor)
        {
        }

        public TeamRepository(IUniteFacade facade)
          : base(facade, new TeamAccessor(facade))
        {
        }

        public async Task<TeamModel> GetTeam(int id)
        {
            return await this.Find(id);
        }

        public async Task<IReadOnlyList<TeamModel>> GetTeamsByAssignmentArea(int areaId)
        {
            var teams = await this.GetAll();
            // Every team must have a non-null AssignmentArea, or this filter throws
            // NullReferenceException.
            return teams.Where(ws => ws.AssignmentArea.Id == areaId).ToList();
        }

        /// <summary>
        /// base.Initialize runs on every call. The flag guards only what follows it, and that part
        /// here just sets the flag.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (this.isInitialized)
            {
                return;
            }

            this.isInitialized = true;
        }
    }
}
