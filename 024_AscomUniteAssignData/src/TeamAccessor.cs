/*
 * Feeds teams to a repository. FetchAll loads every team of the facade's current site in a single
 * call, Copy overwrites one model with another through AutoMapper, and GetId keys teams by Id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using AutoMapper;

using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

using Ascom.Unite.Assign.Data.Repositories;

namespace Ascom.Unite.Assign.Data
{
    public class TeamAccessor : IModelAccessor<TeamModel>
    {
        private readonly IUniteFacade facade;

        public TeamAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(TeamModel from, TeamModel to)
        {
            Mapper.Map<TeamModel, TeamModel>(from, to);
        }

        public virtual async Task<FetchDataResult<TeamModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            // The whole site is fetched at once, so progressHandler is never invoked.
            var teams = await UserAssignmentFacade.Instance.GetTeamsBySite(this.facade.CurrentSite.Id);

            return new FetchDataResult<TeamModel>(teams);
        }

        public virtual object GetId(TeamModel item) => item.Id;
    }
}
