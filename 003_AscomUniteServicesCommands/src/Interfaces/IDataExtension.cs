/*
 * Declares a contract for any object that exposes a settable integer Id.
 */
namespace Ascom.Unite.Services.Commands.Interfaces
{
    public interface IDataExtension
    {
        int Id { get; set; }
    }
}
