/*
 * Carries the Guid returned for a user-assignments update as a change-notifying model; every set
 * of UserAssignmentsVersion raises a notification, even when the same Guid is assigned again.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  public class SetUserAssignmentsResultModel : NotificationModel
  {
    #region Private Fields

    private Guid userAssignmentsVersion;

    #endregion Private Fields

    #region Public Properties

    public Guid UserAssignmentsVersion
    {
      get
      {
        return this.userAssignmentsVersion;
      }
      set
      {
        this.userAssignmentsVersion = value;

        this.OnPropertyChanged(() => this.UserAssignmentsVersion);
      }
    }

    #endregion Public Properties
  }
}
