/*
 * Maps the paging element, the base class of InteractiveMessage and PagingWithConfirmation, which
 * inherit all of its properties. Indication settings are grouped under the Indic path: intensity,
 * break-through, colour, code, an optional repetition section and a list of URIs. The remaining
 * properties cover the tag, time to live, subject and body, patient fields, an icon sent as a
 * number, priority, user state and an optional EventRecord.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "paging")]
    public class Paging : Usp
    {
        [AsapEnum(Path = "Indic/Inten")]
        public IndicationIntensity Intensity { get; set; }

        [AsapFlag(Path = "Indic/BreakThr")]
        public bool BreakThrough { get; set; }

        [AsapEnum(Path = "Indic/Colour")]
        public IndicationColor Color { get; set; }

        /// <summary>
        /// 2 lies inside 0 to 99, so the marker is also a real code, and the initializer keeps a
        /// new page at 2 rather than 0.
        /// </summary>
        public const int IndicationCodeNotSet = 2;
        [AsapNumber(Path = "Indic/Code", Min = 0, Max = 99, Default = IndicationCodeNotSet)]
        public int IndicationCode { get; set; } = IndicationCodeNotSet;

        /// <summary>
        /// Both counts are required and run from 1 to 999. The section itself stays null unless
        /// assigned.
        /// </summary>
        public class IndicationRepetition
        {
            [AsapNumber(Path = "IntervalTime", Min = 1, Max = 999, Required = true)]
            public int RepetitionTime { get; set; }

            [AsapNumber(Path = "TotNumber", Min = 1, Max = 999, Required = true)]
            public int RepetitionCount { get; set; }
        }

        [AsapSection(Path = "Indic/Repetition")]
        public IndicationRepetition Repetition { get; set; }

        /// <summary>
        /// TextContent maps each string directly as a Uri item, so no wrapper class is needed,
        /// unlike NotificationRequest's IndicationUrisSection.
        /// </summary>
        [AsapList(Path = "Indic/Uris", ItemName = "Uri", TextContent = true)]
        public List<string> IndicationUris { get; set; }

        [AsapString(MinLength = 1, MaxLength = 25)]
        public string Tag { get; set; }

        /// <summary>
        /// 0 is below the minimum of 1 and is the starting value of an int, so this field needs no
        /// initializer or Default.
        /// </summary>
        public const int TimeToLiveNotSet = 0;
        [AsapNumber(Path = "TTL", Min = 1, Max = 999999)]
        public int TimeToLive { get; set; }

        [AsapString(Path = "Subj", MaxLength = 1000)]
        public string Subject { get; set; }

        [AsapString(MaxLength = 5000)]
        public string Body { get; set; }

        [AsapString(MaxLength = 100)]
        public string PatientId { get; set; }

        [AsapString(MaxLength = 1000)]
        public string PatientData { get; set; }

        [AsapFlag]
        public bool InfoPage { get; set; }

        /// <summary>
        /// The values are explicit and IconRef sends them as numbers, so each member's number must
        /// stay fixed. Alert, 0, is the default.
        /// </summary>
        public enum AlertIcon
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)]
            Alert = 0,
            Monitoring = 1,
            Fire = 2,
            Lab = 3,
            Xray = 4,
            Personal = 5,
            NurseCall = 6,
            AssistanceCall = 7,
            LavatoryCall = 8,
            Emergency = 9,
            ServiceCall = 10,
            MedicalCall = 11,
            PM_Technical = 12,
            Category_A = 13,
            Category_B = 14,
            Category_C = 15,
            Category_D = 16,
            Category_E = 17,
            Code_A = 18,
            Code_B = 19,
            Task = 20,
            Failure = 21,
            BloodFiltration = 22,
            BloodGasAnalyzer = 23,
            AnesthesiaDeliveryUnit = 24,
            Incubator = 25,
            InfusionPump = 26,
            Ventilator = 27,
            HeartLungMachine = 28,
            Bed = 29,
            Scale = 30,
            SyringePump = 31,
            VolumetricPump = 32,
            FeedingPump = 33,
            BalloonPump = 34,
            ThermoregulationDevice = 35,
            CDSS = 36,
            Pushbutton_1 = 37,
            Pushbutton_2 = 38,
            RtlsAlert = 39,
            Zone = 40,
            Temperature = 41,
            Workflow = 42,
            Workflow_1 = 43,
            Workflow_2 = 44,
            Workflow_3 = 45,
            Workflow_4 = 46,
            Workflow_5 = 47,
        };

        [AsapEnum(SerializeAsNumber = true)]
        public AlertIcon IconRef { get; set; }

        /// <summary>
        /// 6 lies inside 1 to 9, so an unset priority and an explicit 6 cannot be told apart; the
        /// initializer gives each new page 6.
        /// </summary>
        public const int PriorityNotSet = 6;
        [AsapNumber(Path = "Prio", Min = 1, Max = 9, Default = PriorityNotSet)]
        public int Priority { get; set; } = PriorityNotSet;

        [AsapEnum(SerializeAsNumber = true)]
        public AlertState UserState { get; set; } = AlertState.NotSet;

        [AsapNumber(Min = 0, Max = 15)]
        public int UserStateReason { get; set; }

        [AsapSection(Path = "EventRecord")]
        public EventRecord EventRecord { get; set; }
    }
}
