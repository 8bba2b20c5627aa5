/*
 * Result of an operation: an int sent as "code", with a description and detail result beside it;
 * OperationStatusCodes defines named values such as Ok = 0.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class OperationStatusDataContract
    {
        [DataMember(Name = "code")]
        public int Status { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "detailResult")]
        public DetailResultDataContract DetailResult { get; set; }
    }
}
