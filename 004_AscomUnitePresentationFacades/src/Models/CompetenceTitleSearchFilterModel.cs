/*
 * Filter for a competence title search that carries only the server endpoint to query. It notifies
 * when that endpoint changes, and the endpoint starts as null because the constructor does
 * nothing.
 */
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class CompetenceTitleSearchFilterModel : NotificationModel
    {
        private ServerEndpointModel serverEndpoint;

        public ServerEndpointModel ServerEndpoint
        {
            get { return serverEndpoint; }
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

		#region Constructors

        public CompetenceTitleSearchFilterModel()
        {
        }

        #endregion Constructors
    }
}
