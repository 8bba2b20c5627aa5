/*
 * Maps the imResponse element: response text, prompt text, a priority and an update status.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "imResponse")]

    public class InteractiveMessageResponse: Usp
    {
        [AsapString(Path = "RespData", MinLength = 0, MaxLength = 255)]
        public string ResponseData { get; set; }

        [AsapString(Path = "PromptData", MinLength = 0, MaxLength = 255)]
        public string PromptData { get; set; }

        /// <summary>
        /// Priority is 6 through both the attribute Default and the initializer, so a new response
        /// holds 6 rather than 0, which the 1 to 9 range excludes.
        /// </summary>
        [AsapNumber(Path = "Prio", Min = 1, Max = 9, Default = 6)]
        public int Priority { get; set; } = 6;

        public enum UpdateStatusResponseType
        {
            [AsapEnumMember(IsDefault = true, IsUndefined = true)]
            NotSet,
            failed
        }

        [AsapEnum(Path = "UpdateStatusReq")]
        public UpdateStatusResponseType UpdateStatusResponse { get; set; }
    }

}
