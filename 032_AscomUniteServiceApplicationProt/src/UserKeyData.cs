/*
 * Describes the userKeyData message, which carries one required Data string of up to 255
 * characters.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "userKeyData")]
    public class UserKeyData : Usp
    {
        [AsapString(Path = "Data", MinLength = 0, MaxLength = 255, Required = true)]
        public string Data { get; set; }
    }
}
