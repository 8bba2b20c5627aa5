/*
 * Declares an empty class with no members, attributes or base type.
 */
namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class AccessRightGroupContract
    {
    }
}
