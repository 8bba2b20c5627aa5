/*
 * Pairs a user id with the assignment role, as an id and a name, that the user holds; it has no
 * logic.
 */
using Ascom.Unite.Services.Commands.Commands;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UserAssignmentsForLocationContract
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public IdNameContract AssignmentRole { get; set; }
    }  
}
