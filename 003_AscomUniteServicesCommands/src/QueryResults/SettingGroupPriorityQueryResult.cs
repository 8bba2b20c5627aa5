/*
 * Query result carrying setting group priority contracts, with a constructor that builds a ready
 * success result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class SettingGroupPriorityQueryResult : QueryResult
    {
        public SettingGroupPriorityQueryResult()
        {
        }

        /// <summary>
        /// Sets Status to the Ok code and stores the given collection reference; the parameterless
        /// constructor leaves both at their defaults.
        /// </summary>
        public SettingGroupPriorityQueryResult(ICollection<SettingGroupPriorityDataContract> settingGroups)
        {
            Status = (int)StatusCodes.Ok;
            SettingGroups = settingGroups;
        }

        [DataMember]
        public IEnumerable<SettingGroupPriorityDataContract> SettingGroups { get; set; }
    }
}
