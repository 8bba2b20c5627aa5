#region Using Directives

using System;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Template form of a static event element value. It is keyed by Guid and not tied to a concrete
  /// event.
  /// </summary>
  public class StaticEventElementValueTemplateModel : TimestampModel
  {
    #region Private Fields

    /// <summary>Gets or sets the static event element value identifier.</summary>
    private Guid id;

    /// <summary>Gets or sets the static value.</summary>
    private string staticValue;

    /// <summary>Gets or sets the event element.</summary>
    private EventElementTemplateModel eventElementTemplate;
    
    /// <summary>
    /// Null means the template value is not bound to any event.
    /// </summary>
    private Guid? eventId;
    #endregion Private Fields

    #region Public Properties

    /// <summary>Gets or sets the static event element value identifier.</summary>
    public Guid Id
    {
      get
      {
        return this.id;
      }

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
    public EventElementTemplateModel EventElementTemplate
    {
      get
      {
        return this.eventElementTemplate;
      }

      set
      {
        this.eventElementTemplate = value;
        this.OnPropertyChanged(() => this.EventElementTemplate);
      }
    }

    /// <summary>
    /// Notifies on every assignment. Nullable Guid allows the link to an event to be cleared.
    /// </summary>
    public Guid? EventId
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

    #endregion Public Properties
  }
}
