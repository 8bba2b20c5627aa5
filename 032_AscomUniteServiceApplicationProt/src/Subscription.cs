/*
 * Declares EventRecord, the section Paging and NotificationRequest share, and the
 * subscriptionRequest element with its action, a list of Service entries and an expire time.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    public class EventRecord
    {
        [AsapNumber(Min = 0, Max = 99)]
        public int Instance { get; set; }

        /// <summary>
        /// Id is required and capped at 2147483647, which is int.MaxValue; Instance runs from 0 to
        /// 99.
        /// </summary>
        [AsapNumber(Min = 0, Max = 2147483647, Required = true)]
        public int Id { get; set; }
    }

    [AsapClass(Name = "subscriptionRequest")]
    public class SubscriptionRequest : Usp
    {
        /// <summary>
        /// The Name overrides give the lowercase texts keepalive and complete, and
        /// SerializeAsNumber false keeps the action as text.
        /// </summary>
        public enum ActionType
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)]
            NotSet,
            [AsapEnumMember(Name = "keepalive")]
            KeepAlive,
            [AsapEnumMember(Name = "complete")]
            Complete,
        }

        [AsapEnum(Path = "Action", SerializeAsNumber = false, Required = true)]
        public ActionType Action { get; set; }

        /// <summary>
        /// type and maxBufSize are attributes of the Service element, as their @ paths show. Name
        /// is required, and SeqNo spans the whole uint range.
        /// </summary>
        public class ServiceSection
        {
            [AsapEnum(Path = "@type", SerializeAsNumber = false, Required = true)]
            public SubscriptionServiceType Type { get; set; }

            [AsapNumber(Min = 0, Max = 999999, Path = "@maxBufSize", Required = false, Format = AsapNumberAttribute.NumberFormat.Dec)]
            public int MaxBufSize { get; set; }

            [AsapString(MinLength = 1, MaxLength = 255, Required = true)]
            public string Name { get; set; }

            [AsapNumber(Min = 0, Max = 4294967295, Required = false, Format = AsapNumberAttribute.NumberFormat.Dec)]
            public uint SeqNo { get; set; }
        }

        [AsapList(Path = ".", ItemName = "Service")]
        public List<ServiceSection> Services { get; set; }

        [AsapNumber(Min = 1, Max = 999999, Required = false, Format = AsapNumberAttribute.NumberFormat.Dec)]
        public int ExpireTime { get; set; }
    }
}
