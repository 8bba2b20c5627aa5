/*
 * Maps the locationRequest element, which declares no fields of its own.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "locationRequest")]
    public class LocationRequest : Usp
    {
    }
}
