/*
 * Four flags for create, read, update and delete, each sent under its lowercase name; a missing
 * flag reads as false.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class OperationDataContract
    {
        [DataMember(Name = "create")]
        public bool Create { get; set; }

        [DataMember(Name = "read")]
        public bool Read { get; set; }

        [DataMember(Name = "update")]
        public bool Update { get; set; }

        [DataMember(Name = "delete")]
        public bool Delete { get; set; }
    }
}
