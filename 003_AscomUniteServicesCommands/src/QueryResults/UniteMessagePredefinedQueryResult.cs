/*
 * Query result carrying predefined message contracts, with status from the base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UniteMessagePredefinedQueryResult : QueryResult
    {
        /// <summary>
        /// The member keeps this spelling; renaming the property changes its serialized name.
        /// </summary>
        [DataMember]
        public IEnumerable<UniteMessagePredefinedContract> PredefinedMesssages { get; set; }
    }
}
