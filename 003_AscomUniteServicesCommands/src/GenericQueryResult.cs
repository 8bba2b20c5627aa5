/*
 * Abstract result that carries a serializable sequence of T items alongside QueryResult's fields.
 */
namespace Ascom.Unite.Services.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class GenericQueryResult<T> : QueryResult
    {
        [DataMember]
        public IEnumerable<T> Items { get; set; }
    }
}
