/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    class NamespaceDoc
    { }
}
