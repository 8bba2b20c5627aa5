/*
 * Three enums of protocol values; in each one, value 0 (NotSet) carries the AsapEnumMember
 * IsDefault flag, and the same attribute marks an undefined member or sets an explicit name.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    public enum IndicationColor
    {
        [AsapEnumMember(IsDefault = true)]
        NotSet = 0,
        /// <summary>
        /// Undefined has its own value here, while the other two enums flag NotSet as both default
        /// and undefined.
        /// </summary>
        [AsapEnumMember(IsUndefined = true)]
        Undefined = 1,
        Red = 2,
        Green = 3,
        Blue = 4,
        Yellow = 5,
        Orange = 6,
        Cyan = 7,
        Purple = 8,
        Brown = 9,
        Burgundy = 10,
        Pink = 11,
        Grey = 12,
        Black = 13,
        White = 14
    }

    public enum IndicationIntensity
    {
        [AsapEnumMember(IsDefault = true, IsUndefined = true)]
        NotSet = 0,
        Normal = 1,
        None = 2,
        Silent = 3,
        Low = 4,
        Medium = 5,
        High = 6,
        Max = 7
    }

    public enum SubscriptionServiceType
    {
        [AsapEnumMember(IsDefault = true, IsUndefined = true)]
        NotSet = 0,
        /// <summary>
        /// Each Name given here is the lowercase form of its member name.
        /// </summary>
        [AsapEnumMember(Name = "class")]
        Class = 1,
        [AsapEnumMember(Name = "function")]
        Function = 2,
        [AsapEnumMember(Name = "database")]
        Database = 3,
    }
}
