/*
 * Describes the subscriptionUpdateRequest message, which asks to start or abort an update for one
 * service identified by type and name, with an optional sequence number and an optional maximum
 * count.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "subscriptionUpdateRequest")]
    public class SubscriptionUpdateRequest : Usp
    {
        public enum UpdateAction
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)] NotSet,
            Start,
            Abort
        }

        public class ServiceSection
        {
            [AsapEnum(Path = "@type", Required = true, SerializeAsNumber = false)]
            public SubscriptionServiceType Type { get; set; }

            [AsapString(MinLength = 1, MaxLength = 255, Required = true)]
            public string Name { get; set; }

            /// <summary>
            /// Optional here, while the service SeqNo in SubscriptionResponse is required.
            /// </summary>
            [AsapNumber(Min = 0, Max = 0xffffffff, Required = false, Format = AsapNumberAttribute.NumberFormat.Dec)]
            public uint SeqNo { get; set; }
        }

        [AsapEnum(Path = "Action", Required = true, SerializeAsNumber = false)]
        public UpdateAction Action { get; set; }

        [AsapSection(Required = true)]
        public ServiceSection Service { get; set; }

        /// <summary>
        /// Optional cap from 1 to 999999, written in decimal.
        /// </summary>
        [AsapNumber(Min = 1, Max = 999999, Required = false, Format = AsapNumberAttribute.NumberFormat.Dec)]
        public int MaxCount { get; set; }
    }
}
