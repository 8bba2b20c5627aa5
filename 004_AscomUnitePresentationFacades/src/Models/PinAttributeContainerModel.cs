/*
 * Where a PIN is held; None, at 0, is the only member.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PinAttributeContainerModel
    {
        None
    }
}
