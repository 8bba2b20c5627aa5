namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// The facade class is a factory for a WPF RelationalMappingFacade object.
  /// </summary>
  public class RelationalMappingFacade
  {
    /// <summary>
    /// Null until first read or assigned; the setter allows a replacement implementation.
    /// </summary>
    private static IRelationalMappingFacade instance;

    /// <summary>
    /// Get a RelationalMappingFacadeWeb instance.
    /// </summary>
    /// <value>A IRelationalMappingFacade instance.</value>
    public static IRelationalMappingFacade Instance
    {
      get
      {
        // First read creates RelationalMappingFacadeWeb without a lock, so concurrent first reads
        // may each construct one.
        return instance ?? (instance = new RelationalMappingFacadeWeb());
      }
      set
      {
        instance = value;
      }
    }
  }
}
