namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Site row. It inherits its timestamp from TimestampModel, and it links the site to its server
  /// endpoint.
  /// </summary>
  public class SiteModel : TimestampModel
  {
    #region Private Fields

    /// <summary>A Site primary key.</summary>
    private int id;

    /// <summary>A Site name.</summary>
    private string name;

    /// <summary>A Site comment.</summary>
    private string comment;

    /// <summary>A ServerEndpoint associated with Site.</summary>
    private ServerEndpointModel serverEndpoint;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// Whether the site works with branches; the site data contract does not carry it.
    /// </summary>
    public bool BranchEnabled { get; set; }

    public int Id
    {
      get
      {
        return this.id;
      }

      // None of these setters check equality. Every assignment raises a notification, including an
      // assignment of the same value.
      set
      {
        this.id = value;
        this.OnPropertyChanged(() => this.Id);
      }
    }

    public string Name
    {
      get
      {
        return this.name;
      }

      set
      {
        this.name = value;
        this.OnPropertyChanged(() => this.Name);
      }
    }

    public string Comment
    {
      get
      {
        return this.comment;
      }

      set
      {
        this.comment = value;
        this.OnPropertyChanged(() => this.Comment);
      }
    }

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
