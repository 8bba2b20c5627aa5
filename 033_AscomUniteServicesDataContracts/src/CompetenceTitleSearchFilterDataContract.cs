namespace Ascom.Unite.Services.DataContracts
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    /// <summary>
    /// The CompetenceTitleSearchFilterDataContract.
    /// </summary>
    [DataContract]
    public class CompetenceTitleSearchFilterDataContract
    {
        /// <summary>
        /// Gets or sets the server endpoint.
        /// </summary>
        [DataMember]
        public ServerEndpointDataContract? ServerEndpoint { get; set; }
    }
}
