/*
 * Indication codes; NotSet is -1, so the default 0 is SilentPaging, and TenBleep is 6, not 10.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum UniteMessageUspIndicationCodeKindModel
    {
        NotSet = -1,
        SilentPaging = 0,
        OneBleep = 1,
        TwoBleep = 2,
        ThreeBleep = 3,
        FourBleep = 4,
        FiveBleep = 5,
        TenBleep = 6,
        Siren = 7
    }
}
