/*
 * Serializable snapshot of the host: machine and operating system details, CPU, core and processor
 * counts, and memory, plus database, server and file names and an in-process flag.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class EnvironmentDataContract
    {
        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string OperatingSystemName { get; set; }

        [DataMember]
        public string OperatingSystemVersion { get; set; }

        [DataMember]
        public string OperatingSystemArchitecture { get; set; }

        [DataMember]
        public string OperatingSystemSerialNumber { get; set; }

        [DataMember]
        public string CpuName { get; set; }

        /// <summary>
        /// The core count is nullable, so a snapshot can leave it unset instead of reporting zero.
        /// </summary>
        [DataMember]
        public int? NumberOfCores { get; set; }

        [DataMember]
        public int? NumberOfLogicalProcessors { get; set; }

        /// <summary>
        /// Physical memory is a string, so its unit and format depend on whoever fills it in.
        /// </summary>
        [DataMember]
        public string PhysicalMemory { get; set; }

        [DataMember]
        public string DatabaseName { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public bool InProcess { get; set; }
    }
}
