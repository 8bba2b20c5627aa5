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
    /// Names the other parts use; they have no data-contract counterpart.
    /// </summary>
    ActionSoftKwsDataContract,
    AlarmGatewayInterface,
    AppleTree,
    AppleTreeCompact,
    AppleTreeGeMedical,
    AppleTreeWzMcnz,
    AscomAppCenter,
    AutoRelease,
    Barrier,
    BedOccupancyInterface,
    BedStatusInterface,
    BedsideMonitorInterface,
    CAAXigoREST,
    CAAXigoSoap,
    CardioDirect,
    Care,
    CertificateAuthority,
    Cl10,
    Cl11,
    Cm2,
    Cm3,
    Cm5,
    Cris,
    CriticalAlarmManagementSoftware,
    DataConnect,
    Decom,
    Device,
    Dlx,
    DuoProEx,
    Easy,
    EcoNursGenericHandoverDataContract,
    Ehr,
    Emerge,
    EngageCommunicationSuite,
    Esteemaxx,
    Event,
    EventRelay,
    FindIntegrationByType,
    FlowEdge,
    FlowedgeGsd,
    Gateway,
    Gateway485Simplex,
    GeHealthcare,
    GenericInboundInterface,
    GenericOutboundInterface,
    Gsd,
    HospitalTracker,
    HydraII,
    IntegratedNurseCall,
    Location,
    Mac1200St,
    Mac2000,
    Mac5000,
    Mac5500,
    Manager,
    MessageAndMonitor,
    Messaging,
    MessagingInterface,
    Miscellaneous,
    Mobile,
    ModuleBasedEhr,
    Null,
    NurseCallLtc,
    NurseCallServer,
    NurseCallTcpIp,
    Opera,
    PROCARE,
    PatientInformationSource,
    PhilipsAlarmServer,
    PhilipsHc,
    PhilipsXtm,
    PhilipsXtmMcnz,
    PhysioIO,
    Question,
    QueueAliases,
    QueueLevels,
    QueueObjects,
    QueueTopics,
    Quiz,
    Rest,
    RestClient,
    Rtls,
    Schedule,
    SectraAgility,
    SigmaCallExtendDataContract,
    Staff,
    Summary,
    Survey,
    System,
    Task,
    Task2,
    TelligenceCheckLite,
    TelligenceDIC,
    TelligenceDeviceCommunication,
    TelligenceNurseCall,
    TelligenceVida,
    TelligenceVideo,
    TelligenceVideoAndVoice,
    TelligenceVocera,
    UnknownIntegration,
    VAMC,
    VMC,
    VMCSurgery,
    Wardflow
  }
}
