/*
 * Reads the logged-in user's competence credentials by sending a query to the command service
 * through CommandFacade. One shared instance serves all callers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Competence credentials, read through the command service.
    /// </summary>
    public class CredentialFacade
    {
        #region Singleton

        private static CredentialFacade instance;
        public static CredentialFacade Instance
        {
            get
            {
                // The instance is created on the first read of Instance.
                return instance ?? (instance = new CredentialFacade());
            }
            // Replaces the shared instance that later reads return. Setting null makes the next
            // read create a new one.
            set
            {
                instance = value;
            }
        }
        #endregion

        /// <summary>
        /// The competence credentials of the logged-in user, who makes the assignments.
        /// </summary>
        public async Task<IEnumerable<UserCompetenceCredentialContract>> GetAssignorCompetenceCredential(Func<Exception, bool> error = null)
        {
            // The user id comes from the current claims session, so this needs an active session.
            var query = new UserCompetenceCredentialQuery { UserId = ClaimsIdentitySessionManager.Current.UserId };
            // The optional error callback is passed on to CommandFacade.SendQuery unchanged.
            var result = await CommandFacade.SendQuery<UserCompetenceCredentialQueryResult>(query, error);
            return result.UserCompetenceCredentials;
        }
    }
}
