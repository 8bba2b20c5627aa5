/*
 * Maps the messageDeletion element, which adds no fields.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "messageDeletion")]
    public class MessageDeletion : Usp
    {
    }
}
