/*
 * Pairs a user id with a list of lite access-right group contracts for DataContract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UserWithAccessRightGroupLitesContract
    {
        [DataMember] public int Id { get; set; }

        [DataMember] public IEnumerable<AccessRightGroupLiteContract> AccessRightGroups { get; set; }
    }
}
