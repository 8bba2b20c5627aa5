/*
 * Holds one selectable dismiss reason; ToString returns Reason, so list controls show that text.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public class DismissReasonModel
    {
		public bool IsSelected { get; set; }
		public int Id { get; set; }
		public string Reason { get; set; }
		public override string ToString()
		{
			return Reason;
		}
	}
}
