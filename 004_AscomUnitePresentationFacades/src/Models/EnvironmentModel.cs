/*
 * Carries a snapshot of host and database details as bindable properties: machine, operating
 * system, processor, memory, database and server names, a file name and an in-progress flag. Every
 * setter stores the value and calls OnPropertyChanged even when the value is unchanged. No setter
 * validates or converts its input.
 */
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EnvironmentModel : NotificationModel
    {
        /// <summary>
        /// Backing field for MachineName, which is declared further down.
        /// </summary>
        private string machineName;


        private string operatingSystemName;
        
        public string OperatingSystemName
        {
            get { return this.operatingSystemName; }
            set
            {
                this.operatingSystemName = value;
                this.OnPropertyChanged(() => OperatingSystemName);
            }
        }


        private string operatingSystemVersion;
        public string OperatingSystemVersion
        {
            get { return this.operatingSystemVersion; }
            set
            {
                this.operatingSystemVersion = value;
                this.OnPropertyChanged(() => OperatingSystemVersion);
            }
        }


        private string operatingSystemArchitecture;
        public string OperatingSystemArchitecture
        {
            get { return this.operatingSystemArchitecture; }
            set
            {
                this.operatingSystemArchitecture = value;
                this.OnPropertyChanged(() => OperatingSystemArchitecture);
            }
        }

        /// <summary>
        /// Kept as text like the other operating system details; no format is checked.
        /// </summary>
        private string operatingSystemSerialNumber;
        public string OperatingSystemSerialNumber
        {
            get { return this.operatingSystemSerialNumber; }
            set
            {
                this.operatingSystemSerialNumber = value;
                this.OnPropertyChanged(() => OperatingSystemSerialNumber);
            }
        }


        private string cpuName;
        public string CpuName
        {
            get { return this.cpuName; }
            set
            {
                this.cpuName = value;
                this.OnPropertyChanged(() => CpuName);
            }
        }


        /// <summary>
        /// Nullable, so a count that was never filled in stays null rather than reading as zero.
        /// </summary>
        private int? numberOfCores;

        public int? NumberOfCores
        {
            get { return this.numberOfCores; }
            set
            {
                this.numberOfCores = value;
                this.OnPropertyChanged(() => NumberOfCores);
            }
        }

        /// <summary>
        /// Also nullable and set independently of NumberOfCores; nothing here relates the two
        /// counts.
        /// </summary>
        private int? numberOfLogicalProcessors;
        public int? NumberOfLogicalProcessors
        {
            get { return this.numberOfLogicalProcessors; }
            set
            {
                this.numberOfLogicalProcessors = value;
                this.OnPropertyChanged(() => NumberOfLogicalProcessors);
            }
        }

        /// <summary>
        /// Each assignment notifies, so setting the same name twice calls OnPropertyChanged twice.
        /// </summary>
        public string MachineName
        {
            get { return this.machineName; }
            set
            {
                this.machineName = value;
                this.OnPropertyChanged(() => MachineName);
            }
        }
        

        /// <summary>
        /// Memory is kept as a string, so any unit or formatting comes from whoever assigns it.
        /// </summary>
        private string physicalMemory;
        public string PhysicalMemory
        {
            get { return this.physicalMemory; }
            set
            {
                this.physicalMemory = value;
                this.OnPropertyChanged(() => PhysicalMemory);
            }
        }

        private string databaseName;
        /// <summary>
        /// DatabaseName and ServerName are independent strings; nothing here ties them together.
        /// </summary>
        public string DatabaseName
        {
            get { return this.databaseName; }
            set
            {
                this.databaseName = value;
                this.OnPropertyChanged(() => DatabaseName);
            }
        }

        private string serverName;
        public string ServerName
        {
            get { return this.serverName; }
            set
            {
                this.serverName = value;
                this.OnPropertyChanged(() => ServerName);
            }
        }


        /// <summary>
        /// Plain text, with no check that the file exists or that the path is well formed.
        /// </summary>
        private string fileName;
        public string FileName
        {
            get { return this.fileName; }
            set
            {
                this.fileName = value;
                this.OnPropertyChanged(() => FileName);
            }
        }

        /// <summary>
        /// Only a stored flag. Nothing in this class sets or clears it, so it stays as the caller
        /// last set it.
        /// </summary>
        private bool inProcess;
        public bool InProcess
        {
            get { return this.inProcess; }
            set
            {
                this.inProcess = value;
                this.OnPropertyChanged(() => InProcess);
            }
        }
    }
}
