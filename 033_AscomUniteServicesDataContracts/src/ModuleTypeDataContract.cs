namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The unite server module type designation.
    /// </summary>
    [DataContract]
    public enum ModuleTypeDataContract
    {
        /// <summary>
        /// Unite server module type is unknown.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// Unite server module type is UniteCM.
        /// </summary>
        [EnumMember]
        UniteCM = 1,

        /// <summary>
        /// Unite server module type is MMG.
        /// </summary>
        [EnumMember]
        MMG,

        /// <summary>
        /// Unite server module type is Cardiomax.
        /// </summary>
        [EnumMember]
        CardioMax,

        /// <summary>
        /// Unite server module type is National Instruments Server Module.
        /// </summary>
        [EnumMember]
        NISM,

        /// <summary>
        /// Unite server module type is Unite Connect.
        /// </summary>
        [EnumMember]
        UniteConnect,

        /// <summary>
        /// Unite server module type is IP-DECT.
        /// </summary>
        [EnumMember]
        IPDect,

        /// <summary>
        /// Unite server module type is Telligence.
        /// </summary>
        [EnumMember]
        Telligence,

        /// <summary>
        /// Unite server module type is Unite CS (Communication Server).
        /// </summary>
        [EnumMember]
        UniteCommunicationServer,

        /// <summary>
        /// Unite test module types that is just a renamed Unite Communication Server. A better way would have been to provide a module element in the ModuleTypes element with a code to specify
        /// In what context this module type should act.
        /// </summary>
        [EnumMember]
        UniteCS = UniteCommunicationServer,

        /// <summary>
        /// Mirth healthcare integration engine module type.
        /// </summary>
        [EnumMember]
        Mirth,

        /// <summary>
        /// EZ-CARE healthcare integration module type.
        /// </summary>
        [EnumMember]
        EZCare,

        /// <summary>
        /// Unite CS contains the functionality previously known as the Unite Platform Server.
        /// </summary>
        [EnumMember]
        UniteSystemCore,

        /// <summary>
        /// For backwards compatibility we need to support older modules with hardcoded "UPS".
        /// </summary>
        [EnumMember]
        UnitePlatformServer = UniteSystemCore,

        /// <summary>
        /// Names the server parts use for the kinds above.
        /// </summary>
        [EnumMember]
        NotSet = Unknown,

        [EnumMember]
        TelligenceConnect = Telligence,

        [EnumMember]
        DectIpGatewayCtm80 = IPDect,

        [EnumMember]
        EzCare = EZCare,

        /// <summary>
        /// Kinds the server tests for that this version has no module of: no module carries them.
        /// </summary>
        [EnumMember]
        Virtual = 12,

        [EnumMember]
        Una = 14,

        [EnumMember]
        VoIP = 15,

        [EnumMember]
        DectIpBaseStation = 17,

        [EnumMember]
        DectIpViper = 18,

        [EnumMember]
        CordlessGsm = 19,

        [EnumMember]
        CordlessAml = 20,

        [EnumMember]
        SourceTelecareIntegrated = 22,
    }
}
