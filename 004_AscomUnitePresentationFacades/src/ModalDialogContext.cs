/*
 * Carries button text, statement, title and icon for a modal dialog as event data; IsImportant
 * starts true unless cleared.
 */
using System;

namespace Ascom.Unite.Presentation.Facades
{
  public class ModalDialogContext : EventArgs
  {
    public ModalDialogContext()
    {
      IsImportant = true;
    }

    public string ConfirmButtonText { get; set; }
    public string Statement { get; set; }
    public string Title { get; set; }
    public ModalDialogIconType IconType { get; set; }
    public bool IsImportant { get; set; }
  }
}
