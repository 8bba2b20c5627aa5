/*
 * Reuses the add command's two ids and its Validate unchanged.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.Assign
{
    [DataContract]
    public class AssignedUserWithRoleDeleteCommand : AssignedUserWithRoleAddCommand
    {
    }
}
