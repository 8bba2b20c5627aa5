namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Unite CM work shift strategy version 2 designation.
    /// </summary>
    [DataContract]
    public enum WorkShiftStrategyV2DataContract
    {
        /// <summary>
        /// The dynamic.
        /// </summary>
        [EnumMember]
        Dynamic,

        /// <summary>
        /// The basic.
        /// </summary>
        [EnumMember]
        Basic,

        /// <summary>
        /// The static.
        /// </summary>
        [EnumMember]
        Static,

        /// <summary>
        /// Role.
        /// </summary>
        [EnumMember]
        Role,

        /// <summary>
        /// Role V2Static.
        /// </summary>
        [EnumMember]
        RoleV2Static,

        /// <summary>
        /// Role V2 Dynamic.
        /// </summary>
        [EnumMember]
        RoleV2Dynamic,

        /// <summary>
        /// Names other parts use: the mobile strategies, which alone take zones, are the role V2
        /// ones; an area without shifts of its own is Basic.
        /// </summary>
        [EnumMember]
        MobileFullTimeOnly = RoleV2Static,

        [EnumMember]
        MobilePartTimeOnly = RoleV2Dynamic,

        [EnumMember]
        NoWorkShift = Basic,

        [EnumMember]
        SharedWorkShift = Basic,
    }
}
