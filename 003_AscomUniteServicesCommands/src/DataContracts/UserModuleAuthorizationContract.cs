/*
 * Pairs a user id with a module id and that module's name as one serializable record.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UserModuleAuthorizationContract
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        [DataMember]
        public string ModuleName { get; set; }
    }
}
