/*
 * PBX protocol kinds; Unknown is 0, the default, then H323 and Sip.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum PbxProtocolKindModel
    {
        Unknown,
        H323,
        Sip
    }
}
