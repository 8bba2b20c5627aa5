/*
 * Answers an availability query with one required, numeric UsdResponse.AvailabilityStatusCode.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "availabilityResponse")]
	public class AvailabilityResponse:Usp
	{
		#region Public Properties

		[AsapEnum(Required=true, SerializeAsNumber = true)]
		public UsdResponse.AvailabilityStatusCode Code { get; set; }
		#endregion
	}
}
