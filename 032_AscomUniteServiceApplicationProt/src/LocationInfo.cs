/*
 * Maps the locationInfo element: an optional Device section, an optional User section and a list
 * of Location entries, each with its own required Id and numeric Type. A Location entry may add a
 * time, a timestamp with a four-digit year, text fields, a Triggered flag and a nested
 * TriggeredByZone section. The sections and the list stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "locationInfo")]
    public class LocationInfo : Usp
    {
        [AsapSection(Path = "Device")]
        public DeviceSection Device { get; set; }

        public class DeviceSection
        {
            /// <summary>
            /// Id is required and must be 1 to 50 characters, the same rule the User and Location
            /// Ids use.
            /// </summary>
            [AsapString(Path = "Id", MinLength = 1, MaxLength = 50, Required = true)]
            public string Id { get; set; }

            /// <summary>
            /// The type is sent as a number, and the values are implicit, so NotSet is 0, RTLS 1
            /// and Unite 2; reordering the members would change those numbers.
            /// </summary>
            public enum Types
            {
                [AsapEnumMember(IsDefault = true, IsUndefined = true)]
                NotSet,
                RTLS,
                Unite,
            };

            [AsapEnum(Path = "Type", Required = true, SerializeAsNumber = true)]
            public Types Type { get; set; }

            [AsapString(Path = "BatteryStatus", MinLength = 1, MaxLength = 50)]
            public string BatteryStatus { get; set; }

            [AsapFlag(Path = "LowBattery")]
            public bool LowBattery { get; set; }
        }

        [AsapSection(Path = "User")]
        public UserSection User { get; set; }

        public class UserSection
        {
            [AsapString(Path = "Id", MinLength = 1, MaxLength = 50, Required = true)]
            public string Id { get; set; }

            [AsapString(Path = "FirstName", MinLength = 1, MaxLength = 50)]
            public string Firstname { get; set; }

            [AsapString(Path = "LastName", MinLength = 1, MaxLength = 50)]
            public string Lastname { get; set; }

            /// <summary>
            /// Level is required and ranges from 1 to 9, but a new UserSection holds 0 until it is
            /// set.
            /// </summary>
            [AsapNumber(Path = "Level", Min = 1, Max = 9, Required = true)]
            public int Level { get; set; }
        }

        /// <summary>
        /// Path "." places the Location items at the top level, as InteractiveMessage does with its
        /// Option items.
        /// </summary>
        [AsapList(Path = ".", ItemName = "Location")]
        public List<LocationSection> Locations { get; set; }

        public class LocationSection
        {
            [AsapString(Path = "Id", MinLength = 1, MaxLength = 50, Required = true)]
            public string Id { get; set; }

            /// <summary>
            /// Implicit values number the members in order, from NotSet 0 and Undefined 1 up to NFC
            /// 16. Adding a member anywhere but at the end shifts every later number.
            /// </summary>
            public enum Types
            {
                [AsapEnumMember(IsDefault = true, IsUndefined = true)]
                NotSet,
                Undefined,
                S900,
                DECTBSL,
                DECTSPL,
                Manual,
                S900RIL,
                Fixed,
                MAC,
                tcLFB,
                tcLPR,
                RSSI,
                RTLS,
                Unite,
                GPS,
                BLE,
                NFC,
            };

            [AsapEnum(Path = "Type", Required = true, SerializeAsNumber = true)]
            public Types Type { get; set; }

            /// <summary>
            /// -1 marks Time as unset, since 0 lies within the range 0 to 999999; the property
            /// itself starts at -1.
            /// </summary>
            public const int TimeNotSet = -1;
            [AsapNumber(Path = "Time", Min = 0, Max = 999999, Default = TimeNotSet)]
            public int Time { get; set; } = TimeNotSet;

            /// <summary>
            /// TimeStamp has no not-set marker, so a new entry holds the DateTime default.
            /// </summary>
            [AsapTime(Path = "TimeStamp", Format = AsapTimeAttribute.TimeFormat.FourDigitYear)]
            public DateTime TimeStamp { get; set; }

            [AsapString(Path = "Data", MinLength = 1, MaxLength = 50)]
            public string Data { get; set; }

            [AsapString(Path = "Description", MinLength = 1, MaxLength = 160)]
            public string Description { get; set; }

            [AsapFlag(Path = "Triggered")]
            public bool Triggered { get; set; }

            /// <summary>
            /// Timeout is required and runs from 0 to 600. The section itself is optional and
            /// mapped at TriggeredByZone.
            /// </summary>
            public class ZoneSection
            {

                [AsapNumber(Path = "Timeout", Min = 0, Max = 600, Required = true)]
                public int Timeout { get; set; }
            }
            [AsapSection(Path = "TriggeredByZone")]
            public ZoneSection Zone { get; set; }

        }
    }
}
