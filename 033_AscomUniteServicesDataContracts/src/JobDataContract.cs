/*
 * Describes a scheduled job as its cron fields plus type, group, metadata and description. The
 * full constructor splits a space-separated cron expression into second, minute, hour,
 * day-of-month, month, day-of-week and optional year fields, checking the part count only when the
 * job is managed by the scheduler. Unmanaged jobs get a wildcard in every field. ToString joins
 * the fields back into one cron string with the job's type, group and metadata.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    ///  A job scheduled by Quartz.
    /// </summary>
    [DataContract]
    public class JobDataContract
    {
        /// <summary>
        /// Leaves every cron field null; ManagedByScheduler, AutoStart and UseCron still start as
        /// true from their property initializers.
        /// </summary>
        public JobDataContract()
        {
        }

        public JobDataContract(string cronExpr, string type, string group, string metadata = null, string description = null, bool managedByScheduler = true, bool autoStart = true)
        {
            this.Type = type;
            this.MetaData = metadata;
            this.Group = group;
            this.Description = description;
            this.AutoStart = autoStart;
            this.ManagedByScheduler = managedByScheduler;

            // Empty entries are dropped, so repeated spaces are tolerated: "0  30 8 * * ?" yields
            // six parts, giving seconds 0, minutes 30, hours 8, day-of-month *, month * and
            // day-of-week ?.
            var splittedExpr = cronExpr.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (managedByScheduler)
            {
                // Only managed jobs are checked: fewer than six or more than seven parts throws
                // ArgumentException, while an unmanaged job ignores what the expression contains.
                if (splittedExpr == null || splittedExpr.Length < 6 || splittedExpr.Length > 7)
                {
                    throw new ArgumentException(string.Format("Cron expression {0} is not valid, should have 6 or 7 parts!", cronExpr));
                }

                this.Seconds = splittedExpr[0];
                this.Minutes = splittedExpr[1];
                this.Hours = splittedExpr[2];
                this.DayOfMonth = splittedExpr[3];
                this.Month = splittedExpr[4];
                this.DayOfWeek = splittedExpr[5];
                // The year part is optional; a six-part expression leaves Year as the "*"
                // wildcard.
                this.Year = splittedExpr.Length == 7 ? splittedExpr[6] : "*";
            }
            else
            {
                this.Seconds = "*";
                this.Minutes = "*";
                this.Hours = "*";
                this.DayOfMonth = "*";
                this.Month = "*";
                this.DayOfWeek = "*";
                this.Year = "*";
            }
        }

        /// <summary>
        /// Gets or sets the scheduled job identifier.
        /// </summary>
        [DataMember]

        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the scheduled job timestamp.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public bool ManagedByScheduler { get; set; } = true;

        [DataMember]
        public bool AutoStart { get; set; } = true;

        /// <summary>
        /// The used cron expression parts.
        /// </summary>
        [DataMember]
        public string Seconds { get; set; }

        [DataMember]
        public string Minutes { get; set; }

        [DataMember]
        public string Hours { get; set; }

        [DataMember]
        public string DayOfMonth { get; set; }

        [DataMember]
        public string Month { get; set; }

        [DataMember]
        public string DayOfWeek { get; set; }

        /// <summary>
        /// Year has no DataMember attribute, so data-contract serialization does not carry it;
        /// ToString prints "*" when it is null.
        /// </summary>
        public string Year { get; set; }

        /// <summary>
        /// The type of Quartz job.
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Job specific group.
        /// </summary>
        [DataMember]
        public string Group { get; set; }

        /// <summary>
        /// The meta data used by the job.
        /// </summary>
        [DataMember]
        public string MetaData { get; set; }

        /// <summary>
        /// Neither constructor sets UseCron, so it stays true unless a caller changes it.
        /// </summary>
        [DataMember]
        public bool UseCron { get; set; } = true;

        /// <summary>
        /// The description of the job.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        public override string ToString()
        {
            return $"Cron: '{this.Seconds} {this.Minutes} {this.Hours} {this.DayOfMonth} {this.Month} {this.DayOfWeek} {this.Year ?? "*"}' Type: {this.Type}, Group: {this.Group}, MetaData: {this.MetaData}";
        }
    }
}
