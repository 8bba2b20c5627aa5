using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Status of the alarm multicast.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum MessagingGroupMulticastStatusKindDataContract
    {
        /// <summary>
        /// The alarm is taken on (if multicast) or acknowledged (if assistance).
        /// </summary>
        [EnumMember]
        Ok = 0,

        /// <summary>
        /// The alarm was not processed yet (if in broadcast mode, this is always set).
        /// </summary>
        [EnumMember]
        Pending = 1,

        /// <summary>
        /// The alarm was closed or acknowledged (if assistance) by another receiver.
        /// </summary>
        [EnumMember]
        Error = 2,
        [EnumMember]
        Success = Ok,
        [EnumMember]
        Failure = Error,
    }
}
