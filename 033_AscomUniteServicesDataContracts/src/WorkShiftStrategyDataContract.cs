namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Work shift strategy designation.
    /// </summary>
    [DataContract]
    public enum WorkShiftStrategyDataContract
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
        Role
    }
}
