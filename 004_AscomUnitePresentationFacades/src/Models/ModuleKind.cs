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
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        ADA,
        Access,
        ActivityLogger,
        Api,
        ApplicationServer,
        AssignmentModules,
        CareApp,
        CimServer,
        ClientLicenseKey,
        DeviceManager,
        EhrSync,
        Embedded,
        ExtrusionModule,
        EzCare,
        Generic,
        IdentityProvider,
        ManagedIntegration,
        MirthConnect,
        None,
        OperatorClient,
        Personal,
        ResourceManager,
        Rtls,
        Standalone,
        SwitchboardUnit,
        TeleCare,
        UPS,
        Unassigned,
        UniteApiClient,
        UniteCom,
        UniteCore,
        Ups,
        Users
    }
}
