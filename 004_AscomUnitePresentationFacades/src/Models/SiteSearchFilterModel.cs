/*
 * Wraps a single ServerEndpoint as a change-notifying filter for site searches; every assignment
 * of ServerEndpoint raises a notification, even when the same endpoint is set again.
 */
#region Using Directives


using Ascom.Unite.UtilityLibrary.Extensions;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  public class SiteSearchFilterModel : NotificationModel
  {
    #region Private Fields

    private ServerEndpointModel serverEndpoint;

    #endregion Private Fields

    #region Public Properties

    public ServerEndpointModel ServerEndpoint
    {
      get
      {
        return this.serverEndpoint;
      }
      set
      {
        this.serverEndpoint = value;
        this.OnPropertyChanged(() => this.ServerEndpoint);
      }
    }

    #endregion Public Properties
  }
}
