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

        [EnumMember]
        MobileFullTimeOnly,

        [EnumMember]
        MobilePartTimeOnly,

        [EnumMember]
        NoWorkShift,

        [EnumMember]
        SharedWorkShift,
    }
}
