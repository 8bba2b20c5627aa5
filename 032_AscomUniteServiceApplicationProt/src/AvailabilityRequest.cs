/*
 * Payload with no fields; only its class name attribute identifies it.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "availabilityRequest")]
	public class AvailabilityRequest:Usp
	{
	}
}
