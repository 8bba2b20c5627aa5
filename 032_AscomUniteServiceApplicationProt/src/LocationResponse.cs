/*
 * Maps locationResponse, attaching a LocationInfo object through AsapAttached.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "locationResponse")]
    public class LocationResponse : Usp
    {
        [AsapAttached]
        public LocationInfo LocationInfo { get; set; }
    }
}
