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

        /// <summary>
        /// Names the server parts use: the shifts of the Basic strategy and the one-day set that
        /// wraps to the next day are static; a single dated shift is dynamic.
        /// </summary>
        [EnumMember]
        Basic = Static,

        [EnumMember]
        OneDay = Static,

        [EnumMember]
        Single = Dynamic,
    }
}
