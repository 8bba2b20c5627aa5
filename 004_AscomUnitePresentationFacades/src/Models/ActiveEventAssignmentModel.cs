/*
 * Holds one assignment entry of an active event: an id, a level, and the assigned user's id and
 * display text. Every setter stores the value and then calls OnPropertyChanged for that property
 * without comparing it to the old value. Reassigning an identical value therefore still raises a
 * notification, and each property can be set in any order.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public class ActiveEventAssignmentModel : TimestampModel
    {
        private int id;
        private int level;
        private int userId;
        private string userText;

        public int Id
        {
            get => this.id;
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public int Level
        {
            get => this.level;
            set
            {
                this.level = value;
                this.OnPropertyChanged(() => this.Level);
            }
        }

        public int UserId
        {
            get => this.userId;
            set
            {
                this.userId = value;
                this.OnPropertyChanged(() => this.UserId);
            }
        }

        public string UserText
        {
            get => this.userText;
            set
            {
                this.userText = value;
                this.OnPropertyChanged(() => this.UserText);
            }
        }
    }
}
