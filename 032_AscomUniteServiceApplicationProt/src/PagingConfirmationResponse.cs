/*
 * Maps pagingConfirmationResponse: a required status of Accepted or Rejected, and a priority that
 * is 6 through both the attribute Default and the initializer.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "pagingConfirmationResponse")]
    public class PagingConfirmationResponse : Usp
    {
        public enum ResponseStatus
        {
            [AsapEnumMember(IsUndefined = true, IsDefault = true)]
            NotSet,
            Accepted,
            Rejected
        }

        [AsapEnum(Path = "Status", Required = true)]
        public ResponseStatus Status { get; set; }

        [AsapNumber(Path = "Prio", Min = 1, Max = 9, Default = 6)]
        public int Priority { get; set; } = 6;
    }
}
