namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Setting kind designation.
    /// </summary>
    [DataContract]
    public enum SettingKindDataContract
    {
        /// <summary>
        /// Setting kind String.
        /// </summary>
        [EnumMember]
        String,

        /// <summary>
        /// Setting kind Int.
        /// </summary>
        [EnumMember]
        Int,

        /// <summary>
        /// Setting kind Enum.
        /// </summary>
        [EnumMember]
        Enum,

        /// <summary>
        /// Setting kind Group.
        /// </summary>
        [EnumMember]
        Group,

        /// <summary>
        /// Setting kind ReadOnly.
        /// </summary>
        [EnumMember]
        ReadOnly,

        /// <summary>
        /// Password is the last member of the contract and takes the next implicit value after
        /// ReadOnly; members added before it would renumber it for every client that stores or
        /// sends the number.
        /// </summary>
        [EnumMember]
        Password
    }
}
