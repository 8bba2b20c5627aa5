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
        UnitePlatformServer
    }
}
