namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Source event definition. The event string is stored exactly as it arrives, and the event
  /// belongs to the module given by ModuleId.
  /// </summary>
  public class SourceEventModel : NotificationModel
  {
    #region Private Fields

    /// <summary>Gets or sets the source event identifier.</summary>
    /// <value>The source event identifier.</value>
    private int id;

    /// <summary>Gets or sets the event elements translation lookups.</summary>
    private string eventString;

    /// <summary>Gets or sets the description.</summary>
    private string description;

    private int moduleId;

    #endregion Private Fields

    #region Public Properties

    /// <summary>Gets or sets the source event identifier.</summary>
    /// <value>The source event identifier.</value>
    public int Id
    {
      get
      {
        return this.id;
      }

      // These setters have no equality check, so reassigning the same value still raises a
      // notification.
      set
      {
        this.id = value;
        this.OnPropertyChanged(() => this.Id);
      }
    }

    /// <summary>Gets or sets the event elements translation lookups.</summary>
    public string EventString
    {
      get
      {
        return this.eventString;
      }

      set
      {
        this.eventString = value;
        this.OnPropertyChanged(() => this.EventString);
      }
    }

    /// <summary>Gets or sets the description.</summary>
    public string Description
    {
      get
      {
        return this.description;
      }

      set
      {
        this.description = value;
        this.OnPropertyChanged(() => this.Description);
      }
    }

    public int ModuleId
    {
      get
      {
        return this.moduleId;
      }

      set
      {
        this.moduleId = value;
        this.OnPropertyChanged(() => this.ModuleId);
      }
    }

    #endregion Public Properties
  }
}
