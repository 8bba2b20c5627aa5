namespace Ascom.Unite.ServiceApplicationProtocol
{
    /// <summary>
    /// StatusCode carries no attribute, unlike the other serialised properties.
    /// </summary>
    [AsapClass(Name = "availabilityActivation")]
	public class AvailabilityActivation:Usp
	{
		#region Public Properties

		public UsdResponse.AvailabilityStatusCode StatusCode { get; set; }

		#endregion
	}
}
