namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Unknown is first and the default, so an unset module field reads as Unknown.
    /// </summary>
    public enum ModuleKind
    {
        Unknown,
        UniteCM,
        MMG,
        CardioMax,
        NISM,
        UniteConnect,
        IPDect,
        Telligence,
        UniteCommunicationServer,
        IntegrationEngine,
        EZCare,
        UnitePlatformServer,

        /// <summary>
        /// The TeleCare source module, which carries TeleCareIntegrated (the contract's SourceTelecareIntegrated).
        /// </summary>
        TeleCare = 22,

        /// <summary>
        /// Module kinds some screens test for that this version has no module of: no module
        /// carries them and they are never sent.
        /// </summary>
        ADA = 30,
        Access = 31,
        ActivityLogger = 32,
        Api = 33,
        ApplicationServer = 34,
        CareApp = 35,
        CimServer = 36,
        ClientLicenseKey = 37,
        DeviceManager = 38,
        Embedded = 39,
        ExtrusionModule = 40,
        Generic = 41,
        IdentityProvider = 42,
        ManagedIntegration = 43,
        OperatorClient = 44,
        Personal = 45,
        ResourceManager = 46,
        Rtls = 47,
        Standalone = 48,
        SwitchboardUnit = 49,
        Unassigned = 51,
        UniteApiClient = 52,
        Users = 53
    }
}
