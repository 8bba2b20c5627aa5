/*
 * Holds one selectable predefined reminder; ToString returns Message, so list controls display
 * that text.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
	public class PredefinedReminderModel
	{
		public bool IsSelected { get; set; }
		public int Id { get; set; }
		public string Message { get; set; }

        public override string ToString()
		{
			return Message;
		}
	}
}
