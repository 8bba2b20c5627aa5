/*
 * Maps pushNotification with a required AppId from 0 to 255 and required Data of up to 250
 * characters; MinLength 0 admits an empty string.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "pushNotification")]
    public class PushNotification : Usp
    {
        [AsapNumber(Path = "AppId", Min = 0, Max = 255, Required = true)]
        public int AppId { get; set; }

        [AsapString(Path = "Data", MinLength = 0, MaxLength = 250, Required = true)]
        public string Data { get; set; }
    }
}
