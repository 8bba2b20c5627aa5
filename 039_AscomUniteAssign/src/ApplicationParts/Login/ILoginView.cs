/*
 * Lets login code ask its view to refocus the user name input.
 */
namespace Ascom.Unite.Assign.ApplicationParts.Login
{
   public interface ILoginView
   {
      void RefocusUserName();
   }
}
