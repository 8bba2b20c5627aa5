/*
 * Payload carrying one required status code from UsdResponse.AvailabilityStatusCode, declared
 * SerializeAsNumber.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "availabilityActivation")]
	public class AvailabilityActivation:Usp
	{
		#region Public Properties

		[AsapEnum(Required=true, SerializeAsNumber = true)]
		public UsdResponse.AvailabilityStatusCode StatusCode { get; set; }

		#endregion
	}
}
