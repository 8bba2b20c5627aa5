using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// The filter that is sent to the server when request to get a list of UniteMessage from archive
    /// </summary>
    [DataContract]    
    public class UniteMessageArchiveSearchFilterDataContract
    {
        /// <summary>
        /// The only filter member sent, so the search is narrowed by server endpoint alone.
        /// </summary>
        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }
    }
}
