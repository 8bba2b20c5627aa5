/*
 * Plain result of an activation check: activation and automatic flags, whether the id was found,
 * the credentials and the two version-support flags, with no change notification.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
	public class EventViewClientIsActivateModel
	{
		public bool IsAutomatic { get; set; }
		public bool Activated { get; set; }
		public bool IdNotFound { get; set; }
		public string Username { get; set; }
		public string UniqueUsername { get; set; }
		public string Password { get; set; }
		public string PasswordHash { get; set; }
		public bool IsUnsupportedVersion { get; set; }
		public bool IsUnSupportedServerVersion { get; set; }
	}
}
