namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// The facade class is a factory for a WPF PublishSubscribeFacad object.
  /// </summary>
  public class PublishSubscribeFacade
  {
    /// <summary>
    /// Null until first read or until assigned; the setter allows another IPublishSubscribeFacade
    /// implementation to be used.
    /// </summary>
    private static IPublishSubscribeFacade instance;

    /// <summary>
    /// Get a PublishSubscribeFacadeWeb instance.
    /// </summary>
    /// <value>A IPublishSubscribeFacade instance.</value>
    public static IPublishSubscribeFacade Instance
    {
      get
      {
        // Lazy creation has no lock; a race on first access can construct more than one
        // PublishSubscribeFacadeWeb.
        return instance ?? (instance = new PublishSubscribeFacadeWeb());
      }
      set
      {
        instance = value;
      }
    }
  }
}
