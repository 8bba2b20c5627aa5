/*
 * Wire enum of the comparisons a condition can apply, covering integer, plain string, regex and
 * substring tests.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum EventConditionComparisonEnumDataContract
    {
        /// <summary>
        /// At 0, Invalid is what an unset field reads as; the real comparisons run from 1 to 10,
        /// and the string, regex and part-of tests each come as a positive and a negated pair.
        /// </summary>
        [EnumMember]
        Invalid = 0,
        [EnumMember]
        IntegerEquals,
        [EnumMember]
        IntegerNotEquals,
        [EnumMember]
        IntegerGreaterThan,
        [EnumMember]
        IntegerLessThan,
        [EnumMember]
        StringEquals,
        [EnumMember]
        StringNotEquals,
        [EnumMember]
        RegexEquals,
        [EnumMember]
        RegexNotEquals,
        [EnumMember]
        StringPartOf,
        [EnumMember]
        StringNotPartOf,
    }
}
