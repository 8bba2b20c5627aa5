/*
 * Contract for objects exposing a single parameterless logout action.
 */
namespace Ascom.Unite.Presentation.Common
{
    public interface ILogout
    {
        void Logout();
    }
}
