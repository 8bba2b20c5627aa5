/*
 * Describes an interactive message as a subclass of Paging, with each property tied by an Asap
 * attribute to an element or attribute path. The message carries update rules, reminder counts, a
 * modal mode and a data-response flag, plus a list of ImOption entries. Each option holds its own
 * display attributes and an OnSelection group of settings, and may nest an Image section. Most
 * integer fields whose range starts at 1 use 0 as a not-set marker. Where the range starts at 0,
 * as for NewTimeToLive and the option's ModalDisplayMode, -1 marks not set instead.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    /// <summary>
    /// The name adds a suffix to the "paging" name that the base class Paging declares, matching
    /// the inheritance.
    /// </summary>
    [AsapClass(Name = "paging+Im")]
    public class InteractiveMessage : Paging
    {
        [AsapEnum(Path = "Update")]
        public UpdateInfo Update { get; set; }

        /// <summary>
        /// ReplaceExisting is both the default and the undefined member, and as the first member it
        /// is the zero value, so a new message holds it until set.
        /// </summary>
        public enum UpdateInfo
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)]
            ReplaceExisting,
            OnlyIfNoExist,
            OnlyExisting,
        }

        /// <summary>
        /// The path targets the StatusReq attribute on the same Update element that the Update
        /// property maps, so both properties describe one element.
        /// </summary>
        [AsapEnum(Path = "Update/@StatusReq")]
        public UpdateStatusReq UpdateStatusRequest { get; set; }

        /// <summary>
        /// OnlyOnFail is the zero value and carries both the default and the undefined marks.
        /// </summary>
        public enum UpdateStatusReq
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)]
            OnlyOnFail,
            None,
        }

        /// <summary>
        /// 0 is below the declared minimum of 1, so it cannot collide with a real count, and an int
        /// property starts at 0, so a new message begins unset; ReminderSession below follows the
        /// same rule.
        /// </summary>
        public const int ReminderAttentionNotSet = 0;
        [AsapNumber(Path = "Reminder/Attention", Min = 1, Max = 255)]
        public int ReminderAttention { get; set; }

        public const int ReminderSessionNotSet = 0;
        [AsapNumber(Path = "Reminder/Session", Min = 1, Max = 255)]
        public int ReminderSession { get; set; }

        [AsapFlag(Path = "HasDataResponse")]
        public bool HasDataResponse { get; set; }


        /// <summary>
        /// Unlike the option-level ModalDisplayMode, this range starts at -1, so the not-set marker
        /// lies inside the range and is also the declared Default. The initializer is needed
        /// because the property would otherwise start at 0.
        /// </summary>
        public const int ModalDispModeNotSet = -1;
        [AsapNumber(Path = "ModalDispMode", Min = -1, Max = 32767, Default = ModalDispModeNotSet)]
        public int ModalDisplayMode { get; set; } = ModalDispModeNotSet;


        /// <summary>
        /// Path "." lists the Option items at the message level rather than under a named path such
        /// as "Indic/Uris" in Paging. The list is null until assigned.
        /// </summary>
        [AsapList(Path = ".", ItemName = "Option")]
        public List<ImOption> Options { get; set; }

        /// <summary>
        /// One selectable option. Properties without the OnSelection prefix describe the option
        /// itself, those with it form one OnSelection group, and Image adds a nested section under
        /// OnSelection/Image.
        /// </summary>
        public class ImOption
        {
            /// <summary>
            /// ListOrder, DisplayLayer and Id all take 1 to 99, with 0 as not set, which is also
            /// the value a new option starts with.
            /// </summary>
            public const int ListOrderNotSet = 0;
            [AsapNumber(Path = "@listorder", Min = 1, Max = 99)]
            public int ListOrder { get; set; }

            public const int DisplayLayerNotSet = 0;
            [AsapNumber(Path = "@displaylayer", Min = 1, Max = 99)]
            public int DisplayLayer { get; set; }

            public const int IdNotSet = 0;
            [AsapNumber(Path = "@id", Min = 1, Max = 99)]
            public int Id { get; set; }

            /// <summary>
            /// Text admits an empty string through MinLength 0, whereas ShortcutText needs at least
            /// one character and FuncKeyId at most two.
            /// </summary>
            [AsapString(Path = "Text", MinLength = 0, MaxLength = 100)]
            public string Text { get; set; }

            
            [AsapString(Path = "ShortcutText", MinLength = 1, MaxLength = 100)]
            public string ShortcutText { get; set; }
            
            [AsapString(Path = "FuncKeyId", MinLength = 1, MaxLength = 2)]
            public string FuncKeyId { get; set; }

            /// <summary>
            /// Members are lowercase and carry no AsapEnumMember Name override, unlike
            /// SubscriptionRequest.ActionType.
            /// </summary>
            public enum OptionAckType
            {
                [AsapEnumMember(IsDefault = true, IsUndefined = true)]
                none,
                ack,
                nak,
            }
            [AsapEnum(Path = "AckType")]
            public OptionAckType AcknowledgeType { get; set; }

            public enum OptionUriContentType
            {
                [AsapEnumMember(IsDefault = true, IsUndefined = true)]
                undefined,
                audio,
                video,
                image,
                text,
                application,
            }
            [AsapEnum(Path = "URIContentType")]
            public OptionUriContentType UriContentType { get; set; }

            /// <summary>
            /// Uses the same 1 to 99 range as Id, with 0 as not set.
            /// </summary>
            public const int EmbedInOptionNotSet = 0;
            [AsapNumber(Path = "EmbedInOption", Min = 1, Max = 99)]
            public int EmbedInOption { get; set; }


            //OnSelection
            [AsapString(Path = "OnSelection/DataResp", MinLength = 1, MaxLength = 255)]
            public string DataResponse { get; set; }


            /// <summary>
            /// PromptText may be empty and is limited to 32 characters.
            /// </summary>
            [AsapString(Path = "OnSelection/PromptText", MinLength = 0, MaxLength = 32)]
            public string PromptText { get; set; }

            /// <summary>
            /// Default and undefined are split here: alphanum is the default and the zero value, so
            /// a new option holds alphanum, while none is the member marked undefined.
            /// </summary>
            public enum PromptTextInputType
            {
                [AsapEnumMember(IsDefault = true)]
                alphanum,
                numeric,
                [AsapEnumMember(IsUndefined = true)]
                none,
            }
            [AsapEnum(Path = "OnSelection/PromptText/@InputType")]
            public PromptTextInputType PromptTextInput { get; set; }

            [AsapString(Path = "OnSelection/CallConnDigits", MinLength = 1, MaxLength = 32)]
            public string CallConnectDigits { get; set; }

            /// <summary>
            /// Same split as PromptTextInputType: first is the zero value and default, and none is
            /// undefined.
            /// </summary>
            public enum CallConnDigitsType
            {
                [AsapEnumMember(IsDefault = true)]
                first,
                once,
                more,
                last,
                [AsapEnumMember(IsUndefined = true)]
                none,
            }
            [AsapEnum(Path = "OnSelection/CallConnDigits/@type")]
            public CallConnDigitsType CallConnectDigitsType { get; set; }

            [AsapString(Path = "OnSelection/CallConnDigits/@prefix", MinLength = 0, MaxLength = 32)]
            public string CallConnectDigitsPrefix { get; set; }

            /// <summary>
            /// MicOn is the zero value and default, and none is undefined.
            /// </summary>
            public enum CallConnDigitsMicMode
            {
                [AsapEnumMember(IsDefault = true)]
                MicOn,
                PTT,
                [AsapEnumMember(IsUndefined = true)]
                none,
            }
            [AsapEnum(Path = "OnSelection/CallConnDigits/@MicMode")]
            public CallConnDigitsMicMode CallConnectDigitsMicMode { get; set; }

            /// <summary>
            /// Value "true" gives this flag an explicit text value, which the other flags in this
            /// class do not declare.
            /// </summary>
            [AsapFlag(Path = "OnSelection/CallConnDigits/@NoCache", Value = "true")]
            public bool CallConnectDigitsNoCache { get; set; }

            [AsapString(Path = "OnSelection/CallDisconnRespData", MinLength = 1, MaxLength = 255)]
            public string CallDisconnectRespData { get; set; }


            [AsapString(Path = "OnSelection/DispText", MinLength = 1, MaxLength = 25)]
            public string DisplayText { get; set; }

            public const int NewPriorityNotSet = 0;
            [AsapNumber(Path = "OnSelection/NewPrio", Min = 1, Max = 9)]
            public int NewPriority { get; set; }

            public const int ShowDisplayLayerNotSet = 0;
            [AsapNumber(Path = "OnSelection/ShowDispLayer", Min = 1, Max = 99)]
            public int ShowDisplayLayer { get; set; }

            [AsapFlag(Path = "OnSelection/CloseSession")]
            public bool CloseSession { get; set; }

            [AsapFlag(Path = "OnSelection/EraseSession")]
            public bool EraseSession { get; set; }

            /// <summary>
            /// EraseOption takes three kinds of value: 0 for not set, which is the Default and the
            /// starting value; -1, the FlagValue, for EraseThisOption; or an ordinary number from 1
            /// to 99, such as 7.
            /// </summary>
            public const int EraseOptionNotSet = 0;
            public const int EraseThisOption = -1;
            [AsapNumberFlag(Path = "OnSelection/EraseOption", Min = 1, Max = 99, Default = EraseOptionNotSet, FlagValue = EraseThisOption)]
            public int EraseOption { get; set; }

            [AsapFlag(Path = "OnSelection/DisableOption")]
            public bool DisableOption { get; set; }

            /// <summary>
            /// Follows the EraseOption pattern, with -1 meaning EnableAllOptions and 0 meaning not
            /// set.
            /// </summary>
            public const int EnableOptionNotSet = 0;
            public const int EnableAllOptions = -1;
            [AsapNumberFlag(Path = "OnSelection/EnableOption", Min = 1, Max = 99, Default = EnableOptionNotSet, FlagValue = EnableAllOptions)]
            public int EnableOption { get; set; }

            [AsapFlag(Path = "OnSelection/MarkOption")]
            public bool MarkOption { get; set; }

            /// <summary>
            /// Unlike EraseOption and EnableOption, Min is 0 here, so the not-set marker 0 also
            /// lies inside the declared range; -1 is UnmarkAllOptions.
            /// </summary>
            public const int UnmarkOtherOptionNotSet = 0;
            public const int UnmarkAllOptions = -1;
            [AsapNumberFlag(Path = "OnSelection/UnmarkOtherOption", Min = 0, Max = 99, Default = UnmarkOtherOptionNotSet, FlagValue = UnmarkAllOptions)]
            public int UnmarkOtherOption { get; set; }


            [AsapString(Path = "OnSelection/SpecDataRespAddr", MinLength = 1, MaxLength = 255)]
            public UniteAddress SpecificDataResponseAddress { get; set; }

            [AsapFlag(Path = "OnSelection/MoreDataReq")]
            public bool MoreDataRequest { get; set; }

            [AsapFlag(Path = "OnSelection/CallConnDigitsReq")]
            public bool CallConnectDigitsRequest { get; set; }

            [AsapFlag(Path = "OnSelection/CallDisconnect")]
            public bool CallDisconnect { get; set; }

            /// <summary>
            /// -1 is needed because 0 is a valid value in 0 to 999999. The initializer sets -1
            /// because an int property would otherwise start at 0.
            /// </summary>
            public const int NewTimeToLiveNotSet = -1;
            [AsapNumber(Path = "OnSelection/NewTTL", Min = 0, Max = 999999, Default = NewTimeToLiveNotSet)]
            public int NewTimeToLive { get; set; } = NewTimeToLiveNotSet;

            /// <summary>
            /// This range starts at 0, so -1 falls outside it, unlike the message-level
            /// ModalDisplayMode.
            /// </summary>
            public const int ModalDisplayModeNotSet = -1;
            [AsapNumber(Path = "OnSelection/ModalDispMode", Min = 0, Max = 32767, Default = ModalDisplayModeNotSet)]
            public int ModalDisplayMode { get; set; } = ModalDisplayModeNotSet;

            [AsapString(Path = "OnSelection/URI", MinLength = 1, MaxLength = 255)]
            public string URI { get; set; }

            /// <summary>
            /// This path sits directly under the option rather than under OnSelection, although the
            /// related CallConnDigits settings use OnSelection.
            /// </summary>
            [AsapString(Path = "CallConnDigitsToUse", MinLength = 0, MaxLength = 32)]
            public string CallConnectDigitsToUse { get; set; }

            [AsapString(Path = "CallConnDigitsToUse/@prefix", MinLength = 0, MaxLength = 32)]
            public string CallConnectDigitsToUsePrefix { get; set; }

            /// <summary>
            /// Null unless assigned. Image holds a caption, a URL or inline file data, size bounds
            /// and layout alignment.
            /// </summary>
            [AsapSection(Path = "OnSelection/Image")]
            public Image ImageToShow { get; set; }
            public class Image
            {
                [AsapString(Path = "Caption", MinLength = 1, MaxLength = 255)]
                public string Caption { get; set; }

                /// <summary>
                /// URLSource, URLParameterFormat, URLParamVersion, URLCacheTime and URLPreLoad
                /// share the File/URL element, while FileData sits beside it at File/Data.
                /// </summary>
                [AsapString(Path = "File/URL/@src", MinLength = 1, MaxLength = 255)]
                public string URLSource { get; set; }
                public const int URLParameterFormatNotSet = 0;
                [AsapNumber(Path = "File/URL/@paramformat", Min = 1, Max = 255, Default = URLParameterFormatNotSet)]
                public int URLParameterFormat { get; set; }

                public const int URLParamVersionNotSet = 0;
                [AsapNumber(Path = "File/URL/@paramversion", Min = 1, Max = 255, Default = URLParamVersionNotSet)]
                public int URLParamVersion { get; set; }

                public const int URLCacheTimeNotSet = 0;
                /// <summary>
                /// UInt16.MaxValue caps the value at 65535, and 0, below the minimum, marks it
                /// unset.
                /// </summary>
                [AsapNumber(Path = "File/URL/CacheTime", Min = 1, Max = UInt16.MaxValue, Default = URLCacheTimeNotSet)]
                public int URLCacheTime { get; set; }

                [AsapFlag(Path = "File/URL/PreLoad")]
                public bool URLPreLoad { get; set; }

                [AsapString(Path = "File/Data", MinLength = 1, MaxLength = 65535)]
                public string FileData { get; set; }



                [AsapFlag(Path = "IgnoreAspectRatio")]
                public bool IgnoreAspectRatio { get; set; }

                /// <summary>
                /// The width and height bounds all run from 1 to 65535, with 0 as unset.
                /// </summary>
                public const int MinimumWidthNotSet = 0;
                [AsapNumber(Path = "MinWidth", Min = 1, Max = UInt16.MaxValue, Default = MinimumWidthNotSet)]
                public int MinimumWidth { get; set; }
                public const int MaximumWidthNotSet = 0;
                [AsapNumber(Path = "MaxWidth", Min = 1, Max = UInt16.MaxValue, Default = MaximumWidthNotSet)]
                public int MaximumWidth { get; set; }
                public const int MinimumHeightNotSet = 0;
                [AsapNumber(Path = "MinHeight", Min = 1, Max = UInt16.MaxValue, Default = MinimumHeightNotSet)]
                public int MinimumHeight { get; set; }
                public const int MaximumHeightNotSet = 0;
                [AsapNumber(Path = "MaxHeight", Min = 1, Max = UInt16.MaxValue, Default = MaximumHeightNotSet)]
                public int MaximumHeight { get; set; }

                /// <summary>
                /// center is the default and zero value and none is the undefined member, as in
                /// VerticalAlign below.
                /// </summary>
                public enum HorizontalAlign
                {
                    [AsapEnumMember(IsDefault = true)]
                    center,
                    left,
                    right,
                    [AsapEnumMember(IsUndefined = true)]
                    none,
                }
                /// <summary>
                /// Both alignments set ForceCreate and map attributes of one Layout element.
                /// </summary>
                [AsapEnum(Path = "Layout/@halign", ForceCreate = true)]
                public HorizontalAlign LayoutHorizontalAlign { get; set; }

                public enum VerticalAlign
                {
                    [AsapEnumMember(IsDefault = true)]
                    center,
                    top,
                    bottom,
                    [AsapEnumMember(IsUndefined = true)]
                    none,
                }
                [AsapEnum(Path = "Layout/@valign", ForceCreate = true)]
                public VerticalAlign LayoutVerticalAlign { get; set; }

            }
        }
    }
}
