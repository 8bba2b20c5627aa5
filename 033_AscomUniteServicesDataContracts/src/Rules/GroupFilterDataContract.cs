/*
 * Route node that adds group filter settings (text row count, time limit, two restart flags) and a
 * list of group filter entries to the inherited id, name and conditions.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GroupFilterDataContract : RouteNodeBaseDataContract
    {
        [DataMember]
        public int NumberOfTextRowsInAlarm { get; set; }

        [DataMember]
        public int GroupFilterTimeLimit { get; set; }

        [DataMember]
        public bool RestartOnAlarmTextChange { get; set; }

        [DataMember]
        public bool RestartOnHigherPriority { get; set; }

        /// <summary>
        /// A null or an empty collection can both be sent; nothing in this type requires entries to
        /// be present.
        /// </summary>
        [DataMember]
        public IEnumerable<GroupFilterEntryDataContract> FilterEntries { get; set; }
    }
}
