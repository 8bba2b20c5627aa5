namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Fixed value of one event element on a concrete event. It carries a timestamp for concurrency.
  /// </summary>
  public class StaticEventElementValueModel : TimestampModel
  {
    #region Private Fields

    /// <summary>Gets or sets the static event element value identifier.</summary>
    private int id;

    /// <summary>Gets or sets the static value.</summary>
    private string staticValue;

    /// <summary>Gets or sets the event element.</summary>
    private EventElementModel eventElement;

    /// <summary>Gets or sets the event.</summary>
    private EventModel eventModel;

    #endregion Private Fields

    #region Public Properties

    /// <summary>Gets or sets the static event element value identifier.</summary>
    public int Id
    {
      get
      {
        return this.id;
      }

      // Setters here notify on every assignment without comparing. Bindings may refresh even when
      // nothing changed.
      set
      {
        this.id = value;
        this.OnPropertyChanged(() => this.Id);
      }
    }

    /// <summary>Gets or sets the static value.</summary>
    public string StaticValue
    {
      get
      {
        return this.staticValue;
      }

      set
      {
        this.staticValue = value;
        this.OnPropertyChanged(() => this.StaticValue);
      }
    }

    /// <summary>Gets or sets the event element.</summary>
    public EventElementModel EventElement
    {
      get
      {
        return this.eventElement;
      }

      set
      {
        this.eventElement = value;
        this.OnPropertyChanged(() => this.EventElement);
      }
    }

    /// <summary>Gets or sets the event.</summary>
    public EventModel EventModel
    {
      // The property is named EventModel, the same as its type. Inside this class that name refers
      // to the property, not the type.
      get
      {
        return this.eventModel;
      }

      set
      {
        this.eventModel = value;
        this.OnPropertyChanged(() => this.EventModel);
      }
    }

    #endregion Public Properties
  }
}
