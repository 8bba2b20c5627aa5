/*
 * Describes the subscriptionUpdateResponse message: a numeric status for an update request and a
 * subscription sequence number.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "subscriptionUpdateResponse")]
    public class SubscriptionUpdateResponse : Usp
    {
        public enum ResponseStatus
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)] None = 0,
            Started = 200,
            Completed = 210,
            UnknownRequest = 400,
            DeniedNoSupport = 401,
            Terminated = 402,
            DeniedUnknown = 403
        }

        [AsapEnum(Required = true, SerializeAsNumber = true)]
        public ResponseStatus Status { get; set; }

        [AsapNumber(Format = AsapNumberAttribute.NumberFormat.Dec, Min = 0, Max = 0xffffffff, Required = true,
            Path = "SeqNo")]
        public uint SubscriptionSeqNo { get; set; }
    }
}
