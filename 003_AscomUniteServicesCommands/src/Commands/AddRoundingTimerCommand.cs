/*
 * Describes a rounding timer whose interval is split into years, months, hours, minutes and
 * seconds, plus scope and behaviour settings; Validate checks only that the interval is positive.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddRoundingTimerCommand : Command
    {
        /// <summary>
        /// Leaves every interval part at zero, so Validate fails until at least one part is set.
        /// </summary>
        public AddRoundingTimerCommand()
        {
        }

        public AddRoundingTimerCommand(short years, int month, int hours, int minutes, int seconds)
        {
            Years = years;
            Months = month;
            Hours = hours;
            Minutes = minutes;
            Seconds = seconds;
        }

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
        public string Name { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public Ascom.Unite.Services.DataContracts.PatientInformationPrecautionTypeEnumDataContract? Precaution { get; set; }

        [DataMember]
        public bool AllLocations { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public int RoleId { get; set; }

        [DataMember]
        public bool ResetOnPresence { get; set; }

        [DataMember]
        public string Reason { get; set; }

        public override bool Validate()
        {
            // A fresh dictionary on each call discards errors from earlier validations.
            Errors = new System.Collections.Generic.Dictionary<string, string>();
            // Only the total is tested, and Years is widened to int for the sum: Minutes -5 with
            // Seconds 10 totals 5 and passes, while all zeros fail.
            if(Years + Months + Hours + Minutes + Seconds <= 0)
            {
                Errors.Add("Interval", "Must be greater than zero");
            }

            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
