using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// User roles, read through the command service.
    /// </summary>
    public class UserRoleFacade
    {
        #region Singleton

        private static UserRoleFacade instance;
        public static UserRoleFacade Instance
        {
            get
            {
                return instance ?? (instance = new UserRoleFacade());
            }
            set
            {
                instance = value;
            }
        }
        #endregion

        /// <summary>
        /// The role query takes no organization, so every user role is returned; the caller
        /// filters out the roles already in use.
        /// </summary>
        public async Task<IEnumerable<UserRoleNewModel>> GetUserRoleByOrganization(int organizationId, Func<Exception, bool> error = null)
        {
            var result = await CommandFacade.SendQuery<UserRoleQueryResult>(new UserRoleQuery(), error);
            return result.UserRoles.Select(Mapper.Map<UserRoleNewModel>).ToList();
        }
    }
}
