using System.Runtime.Serialization;

namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Define which integration to use.
  /// </summary>
  public enum IntegrationKindModel
  {
    /// <summary>
    /// Use no integration.
    /// </summary>
    None,

    /// <summary>
    /// Use the Philips NMSystem v2.X integration.
    /// </summary>
    Philips,

    /// <summary>
    /// Use Rauland-Borg integration.
    /// </summary>
    RaulandBorg,

    /// <summary>
    /// Use the GE Medical integration.
    /// </summary>
    GeMedical,

    /// <summary>
    /// Use the Mindray integration.
    /// </summary>
    Mindray,

    /// <summary>
    /// Use the spacelabs integration.
    /// </summary>
    Spacelabs,

    /// <summary>
    /// Use the TeleCare integration.
    /// </summary>
    TeleCare,

    /// <summary>
    /// Use the Nihon Kohden integration.
    /// </summary>
    NihonKohden,

    /// <summary>
    /// Use the Telligence-Telergy integration.
    /// </summary>
    TelligenceTelergy,

    /// <summary>
    /// Use the Hill-Rom integration.
    /// </summary>
    HillRom,

    /// <summary>
    /// Use the telecare connect integration.
    /// </summary>
    TeleCareConnect,

    /// <summary>
    /// Use the telligence integration.
    /// </summary>
    Telligence,

    /// <summary>
    /// Use the RTLS integration.
    /// </summary>
    RTLS,

    /// <summary>
    /// Use the TeleCare integration from integration interface and system interface.
    /// </summary>
    TeleCareIntegrated,

    /// <summary>
    /// Use the CustomConnect.
    /// </summary>
    CustomConnect,

    /// <summary>
    /// Use PCCI
    /// </summary>
    EHR,

    /// <summary>
    /// Use the TycoTelecare integration from integration interface.
    /// </summary>
    Tyco,

    /// <summary>
    /// Use the TycoTelecare integration from integration interface and system interface.
    /// </summary>
    TycoIntegrated,

    /// <summary>
    /// Use UMS
    /// </summary>
    UMS,

    /// <summary>
    /// Use the Xprezz.NET integration.
    /// </summary>
    XprezzNet,

    /// <summary>
    /// Use the InfinityGateway integration.
    /// </summary>
    InfinityGateway,

    /// <summary>
    /// Use the AssignAdapterIntegration integration.
    /// </summary>
    AssignAdapterIntegration,

    /// <summary>
    /// Use the Custom Event API Integration.
    /// </summary>
    [EnumMember]
    CustomEventAPIIntegration,

    /// <summary>
    /// The EzCare nurse-call integration; the data contract has it at the same number.
    /// </summary>
    EzCare = 23,

    /// <summary>
    /// Names callers use for the kinds above.
    /// </summary>
    Ehr = EHR,
    PatientInformationSource = EHR,
    EngageCommunicationSuite = EHR,
    Rtls = RTLS,
    IntegratedNurseCall = CustomConnect,
    CriticalAlarmManagementSoftware = CustomConnect,
    TelligenceNurseCall = Telligence,
    UnknownIntegration = None
  }
}
