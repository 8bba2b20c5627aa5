/*
 * Abstract generic query carrying a serializable sequence of filters of type T.
 */
namespace Ascom.Unite.Services.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class Query<T> : Query
    {
        [DataMember]
        public IEnumerable<T> Filters { get; set; }
    }
}
