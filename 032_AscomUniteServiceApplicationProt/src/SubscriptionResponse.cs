/*
 * Describes the subscriptionResponse message as a tree of annotated properties that the Asap
 * attributes map to XML: a status block, a list of per-service results and an optional expiry
 * time. Each service result carries its own numeric status, a sequence number and download
 * entries. Each download entry lists typed access strings and a condition. The attributes set each
 * value's XML path, range, whether it is required and whether an enum is written as a name or a
 * number.
 */
using System.Collections.Generic;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "subscriptionResponse")]
    public class SubscriptionResponse : Usp
    {
        [AsapSection(Path = "Status")]
        public StatusSection Status { get; set; }

        [AsapList(Path = ".", ItemName = "Service")]
        public List<ServiceSection> Services { get; set; }

        /// <summary>
        /// Optional; when present it must lie in 1 to 999999 and is written in decimal.
        /// </summary>
        [AsapNumber(Min = 1, Max = 999999, Required = false, Format = AsapNumberAttribute.NumberFormat.Dec)]
        public int ExpireTime { get; set; }

        public class StatusSection
        {
            public enum ActionType
            {
                [AsapEnumMember(IsDefault = true, IsUndefined = true)] NotSet,

                [AsapEnumMember(Name = "keepalive")] KeepAlive,
            }

            public enum StatusCode
            {
                /// <summary>
                /// Code sets SerializeAsNumber, so these values are sent as numbers: Ok goes out as
                /// 200 and ReSubscribe as 401.
                /// </summary>
                [AsapEnumMember(IsDefault = true, IsUndefined = true)] NotSet = 0,
                Ok = 200,
                NoSubscriptions = 400,
                ReSubscribe = 401
            }

            /// <summary>
            /// Read from the action attribute of Status and optional; the one named value uses the
            /// explicit wire name keepalive.
            /// </summary>
            [AsapEnum(Path = "@action", Required = false, SerializeAsNumber = false)]
            public ActionType Action { get; set; }

            /// <summary>
            /// Path "." maps the code to the Status element's own content, so one element holds
            /// both the action attribute and the numeric code.
            /// </summary>
            [AsapEnum(Path = ".", Required = true, SerializeAsNumber = true)]
            public StatusCode Code { get; set; }
        }

        public class ServiceSection
        {
            public enum ServiceStatus
            {
                [AsapEnumMember(IsDefault = true, IsUndefined = true)] NotSet = 0,
                Accepted = 200,
                Denied = 400,
                DeniedCapacityLimitReached = 401,
                DeniedUnknownService = 402
            }

            [AsapEnum(Path = "@type", Required = true, SerializeAsNumber = false)]
            public SubscriptionServiceType Type { get; set; }

            [AsapString(MinLength = 1, MaxLength = 255, Required = true)]
            public string Name { get; set; }

            [AsapEnum(Path = "Status", Required = true, SerializeAsNumber = true)]
            public ServiceStatus Status { get; set; }

            [AsapNumber(Min = 0, Max = 0xffffffff, Required = true, Format = AsapNumberAttribute.NumberFormat.Dec) ]
            public uint SeqNo { get; set; }

            [AsapList(Path = ".", ItemName = "Download")]
            public List<DownloadSection> Downloads { get; set; }

            public class DownloadSection
            {
                public enum DownloadCondition
                {
                    [AsapEnumMember(IsDefault = true, IsUndefined = true)] NotSet,
                    Increment,
                    All
                }

                public class AccessSection
                {

                    /// <summary>
                    /// Explicit member names put these on the wire in lower case, as unite and
                    /// cutp.
                    /// </summary>
                    public enum AccessType
                    {
                        [AsapEnumMember(IsDefault = true, IsUndefined = true)] NotSet,
                        [AsapEnumMember(Name = "unite")] Unite,
                        [AsapEnumMember(Name = "cutp")] Cutp
                    }

                    [AsapEnum(Path = "@type", Required = true, SerializeAsNumber = false)]
                    public AccessType Type { get; set; }

                    /// <summary>
                    /// MinLength 0 allows an empty access string, while the value itself stays
                    /// required.
                    /// </summary>
                    [AsapString(Path = ".", MinLength = 0, MaxLength = 255, Required = true)]
                    public string Access { get; set; }
                }

                [AsapList(Path = ".", ItemName = "Access")]
                public List<AccessSection> Access { get; set; }

                [AsapEnum(Required = true, SerializeAsNumber = false)]
                public DownloadCondition Condition { get; set; }
            }
        }
    }
}
