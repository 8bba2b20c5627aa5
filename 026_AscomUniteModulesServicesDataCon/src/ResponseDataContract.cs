/*
 * Wraps a reply's status under "result"; the generic subclass adds a typed payload under
 * "responseData" for replies that return data.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class ResponseDataContract
    {
        [DataMember(Name = "result")]
        public OperationStatusDataContract OperationResult { get; set; }
    }

    [DataContract]
    public class ResponseDataContract<T> : ResponseDataContract
    {
        [DataMember(Name = "responseData")]
        public T Data { get; set; }
    }
}
