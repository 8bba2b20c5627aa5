/*
 * One static assignment linking a user to an event at a level, with an override flag. Every setter
 * notifies on each assignment, and ToString formats the four values into one line.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
  public class StaticAssignmentModel : NotificationModel
  {
    #region Private Fields

    private int level;
    private int eventId;
    /// <summary>
    /// The @ prefix lets the C# keyword override serve as a field name.
    /// </summary>
    private bool @override;

    /// <summary>Gets or sets the user.</summary>
    private UserModel user;

    #endregion Private Fields

    #region Public Properties

    public int Level
    {
      get
      {
        return this.level;
      }
      set
      {
        this.level = value;
        this.OnPropertyChanged(() => this.Level);
      }
    }

    public int EventId
    {
      get
      {
        return this.eventId;
      }
      set
      {
        this.eventId = value;
        this.OnPropertyChanged(() => this.EventId);
      }
    }

    /// <summary>Gets or sets the user.</summary>
    public UserModel User
    {
      get
      {
        return this.user;
      }

      set
      {
        this.user = value;
        this.OnPropertyChanged(() => this.User);
      }
    }

    public bool Override
    {
      get
      {
        return this.@override;
      }
      set
      {
        this.@override = value;
        this.OnPropertyChanged(() => this.Override);
      }
    }

    #endregion Public Properties

    public override string ToString()
    {
      // Reads User.CallId, so User must be set first; with a null User this throws
      // NullReferenceException.
      return $"EventId: {this.EventId}, Level: {this.Level}, CallId: {this.User.CallId}, Override: {this.Override}";
    }
  }
}
