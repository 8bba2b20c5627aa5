/*
 * Query keyed by a number address, a module IP string and a point in time, all set once through
 * the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class FunctionalPhoneAssignmentQuery : Query
    {
        /// <summary>
        /// There is no parameterless constructor, so callers must supply all three values; the
        /// private setters block outside changes.
        /// </summary>
        public FunctionalPhoneAssignmentQuery(string numberAddress, string moduleIp, DateTime dateTime)
        {
            NumberAddress = numberAddress;
            ModuleIp = moduleIp;
            DateTime = dateTime;
        }

        [DataMember]
        public string NumberAddress { get; private set; }

        [DataMember]
        public string ModuleIp { get; private set; }

        [DataMember]
        public DateTime DateTime { get; private set; }
    }
}
