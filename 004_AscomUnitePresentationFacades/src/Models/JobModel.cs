/*
 * Holds a scheduled job as the seven fields of a cron expression, seconds through year, plus type,
 * group, metadata and description. The parsing constructor splits the expression and fills the
 * backing fields directly, so construction raises no OnPropertyChanged, while each property setter
 * afterwards reports on every assignment. ToString joins the fields back into one cron string
 * followed by type, group and metadata.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    using System;

    public class JobModel : TimestampModel
    {
        /// <summary>
        /// Leaves every field null or zero, including Year; ToString still prints the year as "*"
        /// in that case.
        /// </summary>
        public JobModel()
        {
        }

        public JobModel(string cronExpr, string type, string group, string metadata = null,
            string description = null)
        {
            this.type = type;
            this.metadata = metadata;
            this.group = group;
            this.description = description;

            // Only the space character separates fields, and RemoveEmptyEntries collapses runs of
            // spaces, so "0  30 2 * * ?" still yields six parts. A null cronExpr throws
            // NullReferenceException here, before the length check.
            var parts = cronExpr.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Six or seven fields are accepted; five, or eight or more, throw ArgumentException
            // with the expression in the message.
            if (parts == null || parts.Length < 6 || parts.Length > 7)
            {
                throw new ArgumentException($"Cron expression {cronExpr} is not valid, should have 6 or 7 parts!");
            }

            // Fields map in cron order: for "0 30 2 * * ?", seconds is "0", minutes "30", hours
            // "2", day of month and month "*", and day of week "?".
            this.seconds = parts[0];
            this.minutes = parts[1];
            this.hours = parts[2];
            this.dayOfMonth = parts[3];
            this.month = parts[4];
            this.dayOfWeek = parts[5];
            // With six fields the year is set to "*"; with seven, the seventh is used as given.
            this.year = parts.Length == 7 ? parts[6] : "*";
        }

        private int id;

        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private byte[] timestamp;

        public byte[] Timestamp
        {
            get { return this.timestamp; }
            set
            {
                // The setter stores the array reference, so changing its bytes afterwards reports
                // nothing.
                this.timestamp = value;
                this.OnPropertyChanged(() => this.Timestamp);
            }
        }

        /// <summary>
        /// Each cron field is stored as text with no validation, so the setters accept values the
        /// constructor's split would never produce, such as strings containing spaces.
        /// </summary>
        private string seconds;

        public string Seconds
        {
            get { return this.seconds; }
            set
            {
                this.seconds = value;
                this.OnPropertyChanged(() => this.Seconds);
            }
        }

        private string minutes;

        public string Minutes
        {
            get { return this.minutes; }
            set
            {
                this.minutes = value;
                this.OnPropertyChanged(() => this.Minutes);
            }
        }

        private string hours;

        public string Hours
        {
            get { return this.hours; }
            set
            {
                this.hours = value;
                this.OnPropertyChanged(() => this.Hours);
            }
        }

        private string dayOfMonth;

        public string DayOfMonth
        {
            get { return this.dayOfMonth; }
            set
            {
                this.dayOfMonth = value;
                this.OnPropertyChanged(() => this.DayOfMonth);
            }
        }

        private string month;

        public string Month
        {
            get { return this.month; }
            set
            {
                this.month = value;
                this.OnPropertyChanged(() => this.Month);
            }
        }

        private string dayOfWeek;

        public string DayOfWeek
        {
            get { return this.dayOfWeek; }
            set
            {
                this.dayOfWeek = value;
                this.OnPropertyChanged(() => this.DayOfWeek);
            }
        }

        private string year;

        public string Year
        {
            get { return this.year; }
            set
            {
                this.year = value;
                this.OnPropertyChanged(() => this.Year);
            }
        }

        private string type;

        public string Type
        {
            get { return this.type; }
            set
            {
                this.type = value;
                this.OnPropertyChanged(() => this.Type);
            }
        }

        private string group;

        public string Group
        {
            get { return this.group; }
            set
            {
                this.group = value;
                this.OnPropertyChanged(() => this.Group);
            }
        }

        private string metadata;

        public string MetaData
        {
            get { return this.metadata; }
            set
            {
                this.metadata = value;
                this.OnPropertyChanged(() => this.MetaData);
            }
        }

        private string description;

        public string Description
        {
            get { return this.description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        public override string ToString()
        {
            // Null fields print as empty text except Year, which falls back to "*"; a
            // default-constructed job therefore shows six blanks followed by "*".
            return
                $"Cron: '{this.Seconds} {this.Minutes} {this.Hours} {this.DayOfMonth} {this.Month} {this.DayOfWeek} {this.Year ?? "*"}' Type: {this.Type}, Group: {this.Group}, MetaData: {this.MetaData}";
        }
    }
}
