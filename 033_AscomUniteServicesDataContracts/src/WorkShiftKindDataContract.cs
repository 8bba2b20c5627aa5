namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The work shift kind.
    /// </summary>
    [DataContract]
    public enum WorkShiftKindDataContract
    {
        /// <summary>
        /// Dynamic work shift kind.
        /// </summary>
        [EnumMember]
        Dynamic = 0,

        /// <summary>
        /// Static work shift kind.
        /// </summary>
        [EnumMember]
        Static,

        [EnumMember]
        Basic,

        [EnumMember]
        OneDay,

        [EnumMember]
        Single,
    }
}
