/*
 * Lists the outcomes of an authentication attempt; the values are implicit and start with Success
 * at 0.
 */
namespace Ascom.Unite.Services.Data.Models
{
    public enum AuthenticateResultEnum
    {
        Success,
        EmptyUsernameOrPassword,
        UserDoesNotExistInDatabase,
        ManagedByActiveDirectory,
        WrongPassword,
        WrongHashKind,
        UserIsBlocked
    }
}
