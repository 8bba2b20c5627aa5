/*
 * Extends Paging with one flag, mapped at AddRejectOption.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "paging+Confirmation")]
    public class PagingWithConfirmation : Paging
    {
        [AsapFlag(Path = "AddRejectOption")]
        public bool RejectOption { get; set; }
    }
}
