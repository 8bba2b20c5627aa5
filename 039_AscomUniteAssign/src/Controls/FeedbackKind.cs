/*
 * Feedback severities passed to the shell's information and confirmation dialogs.
 */
namespace Ascom.Unite.Assign.Controls
{
   public enum FeedbackKind
   {
      Error,

      Warning,

      Information,

      Success
   }
}
