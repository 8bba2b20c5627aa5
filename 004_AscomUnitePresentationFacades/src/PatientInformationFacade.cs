namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// The facade class is a factory for a WPF PatientInformationFacad object.
  /// </summary>
  public class PatientInformationFacade
  {
    /// <summary>
    /// Null until first read or until a caller assigns one; assigning lets tests or hosts replace
    /// the default.
    /// </summary>
    private static IPatientInformationFacade instance;

    /// <summary>
    /// Get a PatientInformationFacadeWeb instance.
    /// </summary>
    /// <value>A IPatientInformationFacade instance.</value>
    public static IPatientInformationFacade Instance
    {
      get
      {
        // Lazy and not locked, so two threads reading first at the same time could each create an
        // instance; the last write wins.
        return instance ?? (instance = new PatientInformationFacadeWeb());
      }
      set
      {
        instance = value;
      }
    }
  }
}
