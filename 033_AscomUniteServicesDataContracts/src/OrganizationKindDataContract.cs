namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Organization kind designation.
    /// </summary>
    [DataContract]
    public enum OrganizationKindDataContract
    {
        /// <summary>
        /// The department.
        /// </summary>
        [EnumMember]
        Department,

        /// <summary>
        /// The unit.
        /// </summary>
        [EnumMember]
        Unit,

        /// <summary>
        /// The custom.
        /// </summary>
        [EnumMember]
        Custom,

        [EnumMember]
        Site,

        [EnumMember]
        Asset,

        [EnumMember]
        Organisation,
    }
}
