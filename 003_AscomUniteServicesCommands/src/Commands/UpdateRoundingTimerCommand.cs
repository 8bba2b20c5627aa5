/*
 * Carries the new settings of an existing rounding timer, including an interval split into years,
 * months, hours, minutes and seconds. Validate requires a positive Id and interval parts that sum
 * to more than zero. Name, reason, precaution, role, priority, location and reset flags are
 * carried without checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateRoundingTimerCommand : Command
    {
        /// <summary>
        /// Every field stays at its default here, so Validate fails on both Id and Interval until
        /// they are set.
        /// </summary>
        public UpdateRoundingTimerCommand() { }

        /// <summary>
        /// The month argument is stored in Months and Id is left at zero, so Id must still be set
        /// afterwards for Validate to pass.
        /// </summary>
        public UpdateRoundingTimerCommand(short years, int month, int hours, int minutes, int seconds)
        {
            Years = years;
            Months = month;
            Hours = hours;
            Minutes = minutes;
            Seconds = seconds;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public int Seconds { get; set; }

        [DataMember]
        public int Minutes { get; set; }

        [DataMember]
        public int Hours { get; set; }

        [DataMember]
        public int Months { get; set; }

        [DataMember]
        public short Years { get; set; }

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public PatientInformationPrecautionTypeEnumDataContract? Precaution { get; set; }

        [DataMember]
        public bool AllLocations { get; set; }

        [DataMember]
        public int RoleId { get; set; }

        [DataMember]
        public int Prio { get; set; }

        [DataMember]
        public int? OrganizationId { get; set; }

        [DataMember]
        public bool ResetOnPresence { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "Must have a value");
            }

            // The parts are added as plain numbers with no unit conversion, so only their total
            // matters: Seconds 30 alone sums to 30 and passes, while all zeros sums to 0 and
            // fails.
            if (Years + Months + Hours + Minutes + Seconds <= 0)
            {
                Errors.Add("Interval", "Must be greater than zero");
            }

            return !Errors.Any();
        }

        public override string ToString() => GetType().Name;
    }
}
