/*
 * Result that lists light application contracts. Unlike the paginated results, it declares no
 * total count, batch count or index of its own.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class ApplicationLightQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the light applications.
        /// </summary>
        [DataMember]
        public IEnumerable<ApplicationLightContract> ApplicationLights { get; set; }
    }
}
