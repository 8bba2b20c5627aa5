/*
 * Lists kinds of external location, with Undefined as the zero default.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    public enum ExternalLocationTypes
    {
        Undefined = 0,
        Unite = 1,
        Telligence = 2,
        External = 3,
    }
}
