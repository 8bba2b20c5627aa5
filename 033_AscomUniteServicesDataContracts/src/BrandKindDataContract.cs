/*
 * Wire enum of brands whose explicit values leave gaps at 2, 4 and 8.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum BrandKindDataContract
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Ascom,

        [EnumMember]
        Aastra = 3,

        [EnumMember]
        Swyx = 5,

        /// <summary>
        /// Implicit values continue from Swyx 5, so Mitel is 6 and Avaya 7.
        /// </summary>
        [EnumMember]
        Mitel,

        [EnumMember]
        Avaya,

        [EnumMember]
        Unbranded = 9,

        /// <summary>
        /// Follows Unbranded 9, so it is 10.
        /// </summary>
        [EnumMember]
        Innovaphone,
    }
}
