/*
 * Maps the notificationRequest element: required response and template identifiers, indication
 * settings, display texts, priority and user state, location and patient fields, a list of images
 * and an optional EventRecord. Most properties give no Path, so the indication settings appear as
 * flat Indication-prefixed properties, unlike Paging, which groups them under Indic.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "notificationRequest")]
    public class NotificationRequest : Usp
    {
        [AsapString(MaxLength = 255, Required = true)]
        public string ResponseId { get; set; }

        [AsapString(MaxLength = 255, Required = true)]
        public string TemplateId { get; set; }

        [AsapString(MaxLength = 255)]
        public string CorrelationId { get; set; }

        /// <summary>
        /// 2 lies inside the 0 to 99 range, so the not-set marker is also a real code: an unset
        /// request and one set to 2 cannot be told apart. The initializer is needed because an int
        /// property would otherwise start at 0.
        /// </summary>
        public const int IndicationBeepCodeNotSet = 2;
        [AsapNumber(Min = 0, Max = 99, Default = IndicationBeepCodeNotSet)]
        public int IndicationBeepCode { get; set; } = IndicationBeepCodeNotSet;

        [AsapEnum()]
        public IndicationColor IndicationColor { get; set; }

        /// <summary>
        /// The interval, number and reminder fields start at 0, below each declared minimum of 1,
        /// without a named marker.
        /// </summary>
        [AsapNumber(Min = 1, Max = 99)]
        public int IndicationIntervalTime { get; set; }

        [AsapEnum()]
        public IndicationIntensity IndicationIntensity { get; set; }

        [AsapNumber(Min = 1, Max = 999)]
        public int IndicationNumber { get; set; }

        [AsapNumber(Min = 1, Max = 255)]
        public int IndicationReminderAttention { get; set; }

        [AsapNumber(Min = 1, Max = 255)]
        public int IndicationReminderSession { get; set; }

        [AsapFlag()]
        public bool IndicationBreakThrough { get; set; }

        /// <summary>
        /// Each item is a single string mapped through Path "." on the item itself; Paging uses a
        /// plain List&lt;string&gt; with TextContent for its Uri list instead.
        /// </summary>
        public class IndicationUrisSection
        {
            [AsapString(Path = ".", MinLength = 1, MaxLength = 255, Required = true)]
            public string IndicationUri { get; set; }
        }

        [AsapList(Path = "IndicationUris", ItemName = "IndicationUri")]
        public List<IndicationUrisSection> IndicationUris { get; set; }

        [AsapString(MaxLength = 255)]
        public string IconId { get; set; }

        [AsapString(MaxLength = 255)]
        public string Text { get; set; }

        [AsapString(MaxLength = 255)]
        public string ShortText { get; set; }

        [AsapString(MaxLength = 255)]
        public string HistoryText { get; set; }

        [AsapString(MaxLength = 255)]
        public string CommentText { get; set; }

        /// <summary>
        /// Priority is an EventPriority enum sent as a number, whereas Paging keeps Priority as an
        /// int from 1 to 9.
        /// </summary>
        [AsapEnum(SerializeAsNumber = true)]
        public EventPriority Priority { get; set; }

        [AsapEnum(SerializeAsNumber = true)]
        public AlertState UserState { get; set; } = AlertState.NotSet;

        [AsapString(MaxLength = 255)]
        public string SilencedText { get; set; }

        [AsapString(MaxLength = 255)]
        public string StateText { get; set; }

        /// <summary>
        /// Delete is the only explicit action, and NotSet is the zero value and default.
        /// </summary>
        public enum ActionType
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)]
            NotSet,
            Delete,
        }
        [AsapEnum()]
        public ActionType Action { get; set; }

        [AsapString(MaxLength = 255)]
        public string LocationText { get; set; }

        [AsapString(MaxLength = 255)]
        public string UnitText { get; set; }

        [AsapString(MaxLength = 255)]
        public string ExternalLocationName { get; set; }

        [AsapString(MaxLength = 255)]
        public string ExternalUnitName { get; set; }

        [AsapString(MaxLength = 255)]
        public string DialString { get; set; }

        [AsapString(MaxLength = 50)]
        public string PatientId { get; set; }

        [AsapString(MaxLength = 50)]
        public string PatientBadgeId { get; set; }

        /// <summary>
        /// Max 4294967295 equals uint.MaxValue, matching the uint property, and 0 falls below the
        /// minimum.
        /// </summary>
        [AsapNumber(Min = 1, Max = 4294967295)]
        public uint UniteLocationId { get; set; }

        /// <summary>
        /// Id and Url are required. The width and height, 1 to 65535, start at 0 when not set.
        /// </summary>
        public class Image
        {
            [AsapString(MaxLength = 255, Required = true)]
            public string Id { get; set; }

            [AsapString(MaxLength = 255, Required = true)]
            public string Url { get; set; }

            [AsapString(MaxLength = 255)]
            public string CaptionText { get; set; }

            [AsapNumber(Min = 1, Max = 65535)]
            public int MinWidth { get; set; }

            [AsapNumber(Min = 1, Max = 65535)]
            public int MinHeight { get; set; }
        }

        /// <summary>
        /// The list maps to the path Images, with each item named Image.
        /// </summary>
        [AsapList(Path = "Images", ItemName = "Image")]
        public List<Image> Images { get; set; }

        /// <summary>
        /// UserStateReason runs from 0 to 15 and starts at 0, so 0 is both in range and the initial
        /// value.
        /// </summary>
        [AsapNumber(Min = 0, Max = 15)]
        public int UserStateReason { get; set; }

        [AsapSection(Path = "EventRecord")]
        public EventRecord EventRecord { get; set; }
    }
}
