/*
 * Result whose only declared member is a sequence of application plugin contracts, with no paging
 * fields of its own.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class ApplicationPluginsQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the applicationPlugins.
        /// </summary>
        [DataMember]
        public IEnumerable<ApplicationPluginContract> ApplicationPlugins { get; set; }
    }
}
