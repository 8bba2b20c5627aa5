/*
 * Lists the integration kinds a data contract can carry. As a DataContract enum with EnumMember on
 * each member, DataContractSerializer writes the member name, so renaming a member changes the
 * wire form even though its number stays the same.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Integration kind.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum IntegrationKindDataContract
    {
        /// <summary>
        /// Value 0, so a default-initialised field reads as None.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        Philips = 1,
        [EnumMember]
        RaulandBorg = 2,
        [EnumMember]
        GeMedical = 3,
        [EnumMember]
        Mindray = 4,
        [EnumMember]
        Spacelabs = 5,
        [EnumMember]
        TeleCare = 6,
        [EnumMember]
        NihonKohden = 7,
        [EnumMember]
        TelligenceTelergy = 8,
        [EnumMember]
        HillRom = 9,
        [EnumMember]
        TeleCareConnect = 10,
        [EnumMember]
        Telligence = 11,
        [EnumMember]
        RTLS = 12,
        [EnumMember]
        TeleCareIntegrated = 13,
        [EnumMember]
        CustomConnect = 14,
        [EnumMember]
        EHR = 15,
        [EnumMember]
        Tyco = 16,
        [EnumMember]
        TycoIntegrated = 17,
        [EnumMember]
        UMS = 18,
        [EnumMember]
        Xprezznet = 19,
        [EnumMember]
        InfinityGateway = 20,
        [EnumMember]
        AssignAdapterIntegration = 21,

        /// <summary>
        /// 22 is the client's CustomEventAPIIntegration, which is sent as CustomConnect.
        /// </summary>
        [EnumMember]
        EzCare = 23,

        /// <summary>
        /// This alias shares value 14 with the custom connect member, so the two compare equal, and
        /// the runtime does not guarantee which name ToString returns.
        /// </summary>
        [EnumMember]
        IntegratedNurseCall = CustomConnect,

        /// <summary>
        /// This alias has value 13, like the integrated member above. Its name differs only in
        /// letter case from the member valued 6.
        /// </summary>
        [EnumMember]
        Telecare = TeleCareIntegrated,
    }
}
