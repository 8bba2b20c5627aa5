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
        /// The only filter member sent; archive rows record no server endpoint, so it narrows no search.
        /// </summary>
        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }
    }
}
