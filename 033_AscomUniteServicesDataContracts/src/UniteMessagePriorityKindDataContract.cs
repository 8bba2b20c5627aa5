namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The unite message priority kind designation.
    /// </summary>
    [DataContract]
    public enum UniteMessagePriorityKindDataContract
    {
        /// <summary>
        /// Unite message priority kind alarm.
        /// </summary>
        [EnumMember]
        Alarm,

        /// <summary>
        /// Unite message priority kind high.
        /// </summary>
        [EnumMember]
        High,

        /// <summary>
        /// Unite message priority kind normal.
        /// </summary>
        [EnumMember]
        Normal,

        /// <summary>
        /// Unite message priority kind low.
        /// </summary>
        [EnumMember]
        Low
    }
}
