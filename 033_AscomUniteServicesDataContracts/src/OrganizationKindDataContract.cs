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

        /// <summary>
        /// The site at the top of the organization tree; the clients name it too.
        /// </summary>
        [EnumMember]
        Site,

        /// <summary>
        /// A kind the server tests for that this version has no organization of: none carries it.
        /// </summary>
        [EnumMember]
        Asset,

        /// <summary>
        /// The server parts' name for the organizations above the units.
        /// </summary>
        [EnumMember]
        Organisation = Department,
    }
}
