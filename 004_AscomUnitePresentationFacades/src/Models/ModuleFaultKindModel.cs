/*
 * Module fault kinds start at 1, so the enum default 0 matches neither member.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum ModuleFaultKindModel
    {
        Synchronization = 1,
        Assertion = 2
    }
}
