/*
 * Lists audible indications for an alert; TenBleep has value 6, not 10.
 */
namespace Ascom.Unite.Services.Data.Models
{
    public enum AlertIndication
    {
        Silent = 0,
        OneBleep = 1,
        TwoBleep = 2,
        ThreeBleep = 3,
        FourBleep = 4,
        FiveBleep = 5,
        TenBleep = 6,
        Siren = 7
    }
}
